using System;
using UnityEngine;

/// <summary>
/// Draws a 20-level grid; level 1 is always playable, and another once "LockedLevel" + its number
/// is saved.
/// </summary>
[Serializable]
public class LevelSelection : MonoBehaviour{
	
	public Texture2D levelFrame;
	public Texture2D levelslogo;
	public Texture2D backgroundScreen;
	public GUIStyle unlockStyle;
	public GUIStyle locked;
	public Rect backgroundScreenPos;
	public Rect levelslogoPos;
	public Rect levelFramePos;
	public Rect menuPos;

    public void Start()
    {
		levelFrame = Resources.Load("level_frame") as Texture2D;
		levelslogo = Resources.Load("levels") as Texture2D;
		backgroundScreen = Resources.Load("level-bg") as Texture2D;
		unlockStyle.normal.background = Resources.Load("unlocked") as Texture2D;
		unlockStyle.hover.background = Resources.Load("unlocked-on") as Texture2D;
		unlockStyle.active.background = Resources.Load("unlocked-on") as Texture2D;
		locked.normal.background = Resources.Load("locked") as Texture2D;
		backgroundScreenPos = new Rect(0, 0, Screen.width, Screen.height);
		// Menu is inset 3% from the left and 1.5% from the top; all level cells below are
		// fractions of this rect.
		menuPos = new Rect(0.03f*Screen.width, 0.015f*Screen.height, 0.95f*Screen.width, Screen.height);
		// Frame height is 0.58 of its width, so the frame keeps its aspect on any screen.
		levelFramePos = new Rect(0, 0, menuPos.width, 0.58f*menuPos.width);
		levelslogoPos = new Rect(0.4f*menuPos.width, 0.92f*menuPos.height, 0.18f*menuPos.width, 0.04f*menuPos.width);

	}

    // Update is called once per frame
    public void Update () {
	}
	
	
	// Grafica
	public void OnGUI(){
	
		// level back ground
		GUI.DrawTexture(backgroundScreenPos, backgroundScreen);
		
		// Meniul
		GUI.BeginGroup(menuPos);
		// bac ground texture
		GUI.DrawTexture(levelFramePos, levelFrame);
		
		//	logo
		GUI.DrawTexture(levelslogoPos, levelslogo);
		
		// levels
		drawLevel(1, 0.06f, 0.1f);
		drawLevel(2, 0.16f, 0.1f);
		drawLevel(3, 0.26f, 0.1f);
		drawLevel(4, 0.36f, 0.1f);
		drawLevel(5, 0.46f, 0.1f);
		drawLevel(6, 0.56f, 0.1f);
		drawLevel(7, 0.66f, 0.1f);
		drawLevel(8, 0.76f, 0.1f);
		drawLevel(9, 0.86f, 0.1f);
		
		drawLevel(10, 0.06f, 0.23f);
		drawLevel(11, 0.16f, 0.23f);
		drawLevel(12, 0.26f, 0.23f);
		drawLevel(13, 0.36f, 0.23f);
		drawLevel(14, 0.46f, 0.23f);
		drawLevel(15, 0.56f, 0.23f);
		drawLevel(16, 0.66f, 0.23f);
		drawLevel(17, 0.76f, 0.23f);
		drawLevel(18, 0.86f, 0.23f);
		
		drawLevel(19, 0.06f, 0.36f);
		drawLevel(20, 0.16f, 0.36f);
		GUI.EndGroup();
	}
    /// <summary>
    /// x and y are fractions of the menu rect; each cell is 10% of the menu width wide and 8% tall,
    /// measured on width, so cells stay square-ish.
    /// </summary>
    public void drawLevel(int level, float x, float y)
    {
        Rect r = new Rect(x * menuPos.width, y * menuPos.height, 0.1f * menuPos.width, 0.08f * menuPos.width);

        bool Locked;
        // The game saves "LockedLevel" + (n + 1) when level n is won, so only level 1 is open at first.
        if (level == 1 || PlayerPrefs.GetInt("LockedLevel" + level) != 0)
            Locked = false;
        else
            Locked = true;
                    
        if (!Locked)
        {
            // Loads by build index, as the levels menu does: level n is at index n.
            if (GUI.Button(r, string.Empty, unlockStyle))
                Application.LoadLevel(level);
		}
		else
		{
			if(GUI.Button(r, string.Empty, locked))
			{
			}
		}
    }
}
