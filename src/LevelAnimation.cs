/*
 * Swaps the renderer's main texture through frames, one per 1/FPS seconds (FPS 10 gives 0.1 s);
 * each Animate pass shows one frame and starts the next pass, stopping after the last frame unless
 * Loop restarts at frame 0.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class LevelAnimation : MonoBehaviour{
	
	public float FPS;
	private float secondsToWait;
	public bool Loop;
	public Texture[] frames;
	private float currentFrame;
	
	public void Start () {
		currentFrame = 0;
		secondsToWait = 1/FPS;
		StartCoroutine(Animate());
	}
		
	public IEnumerator  Animate (){
		if (currentFrame >= frames.Length)
			if(Loop == false)
				yield break;
			else
				currentFrame = 0;
		
		yield return new WaitForSeconds(secondsToWait);
		
		GetComponent<Renderer>().material.mainTexture = frames[(int)currentFrame];
		currentFrame++;
		
		StartCoroutine("Animate");
	}
	
	// Update is called once per frame
	public void Update () {
	}

    public void Main()
    {
    }
}
