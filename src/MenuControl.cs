/*
 * Turns the object's material red under the mouse and white when it leaves; a click quits when
 * isQuit is set, otherwise loads scene index 1.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuControl : MonoBehaviour {
    public bool isQuit;

    public void OnMouseEnter()
    {
        GetComponent<Renderer>().material.color = Color.red;
    }

    public void OnMouseExit()
    {
        GetComponent<Renderer>().material.color = Color.white;
    }

    public void OnMouseDown()
    {
        if (this.isQuit)
            Application.Quit();
        else
            Application.LoadLevel(1);
    }
	
	public void Main(){
	}
}
