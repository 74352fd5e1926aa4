/*
 * Draws a two-page level picker for levels 1 to 24 and starts the chosen level by build index.
 * Start loads textures into the styles, caches the screen size and marks level 1 unlocked in
 * PlayerPrefs. Each OnGUI pass calls MapMenu, which draws the page arrows, twelve createLevelItem
 * cells for the current Page and a back button to MainMenu. A click on an unlocked cell runs
 * startLevel, which feeds load progress to a ProgressBar object.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class LevelsMenuScript : MonoBehaviour{
	
	public GUISkin newSkin;
	public Texture2D MenuBackgroundTexture;
	public Rect menuPos;
	public Texture2D levelslogo;
	public Rect levelslogoPos;
	public GUITexture gui_Texture; 
	/// <summary>
	/// Recomputed in Start after the landscape request; cell and back-button rects use these cached
	/// values, while the page arrows read Screen directly.
	/// </summary>
	float w = Screen.width;
	float h = Screen.height;
	public GUIStyle buttonStyle;
	public GUIStyle backButtonStyle;
	public GUIStyle backgroundTexture;
	public Texture StarTexture;
	public Texture StarActiveTexture;
	public Texture LevelLockedTexture;
	public Texture LoadingLevelTexture;
	private AsyncOperation asyncOperation;
	
	private bool isLoadingLevel;
	
	public AdmobMIRETRA AdmobMIRETRAObject;
	public AdmobMIRETRA_Interstitial AdmobMIRETRA_InterstitialObject;
	
	public void Start(){
	   
		backButtonStyle.normal.background = Resources.Load("back-off") as Texture2D;
		backButtonStyle.hover.background = Resources.Load("back-off") as Texture2D;
		backButtonStyle.active.background = Resources.Load("back-off") as Texture2D;
	   
		backgroundTexture.normal.background = Resources.Load("unlocked-off") as Texture2D;
	
		backgroundTexture.hover.background = Resources.Load("unlocked-on") as Texture2D;
		backgroundTexture.active.background = Resources.Load("unlocked-on") as Texture2D;
		
		LoadingLevelTexture = Resources.Load("loading") as Texture;
		
		LevelLockedTexture = Resources.Load("locked") as Texture;
		
		levelslogo = Resources.Load("levels") as Texture2D;
		
		StarTexture = Resources.Load("off-stars") as Texture;
		StarActiveTexture = Resources.Load("on-stars") as Texture;
		
		labels.normal.textColor = Color.yellow;
		// Integer division of the shorter screen side: on 1920x1080, 1080 / 15 gives a font size
		// of 72.
		labels.fontSize = GetFontSize(15);
		labels.alignment = TextAnchor.MiddleCenter;
		labels.font = Resources.Load("28 Days Later_0") as Font;
		
		
		menuPos = new Rect(0.23f*Screen.width, 0.015f*Screen.height, 0.95f*Screen.width, Screen.height);
		levelslogoPos = new Rect (0.4f*menuPos.width, 0.92f*menuPos.height, 0.18f*menuPos.width, 0.04f*menuPos.width);
		
		
		
		Screen.orientation = ScreenOrientation.Landscape;
        this.w = Screen.width;
        this.h = Screen.height;
		
		// Level 1 is written unlocked on every start, since createLevelItem treats a missing or
		// zero LockedLevel key as locked.
		PlayerPrefs.SetInt("LockedLevel1",1);
		PlayerPrefs.Save();
    }
    
    
    public void Update()
    {
		// Escape on page 1 leaves for MainMenu after the AdmobMIRETRA static calls, and on page 2
		// only returns to page 1; the page 1 test comes first, since in the other order one press
		// on page 2 would set page 1 and then also leave.
		if (Input.GetKeyDown(KeyCode.Escape) && Page == 1 )
        {
			
			AdmobMIRETRA._showBanner();
			AdmobMIRETRA_Interstitial._showInterstitial();
            Application.LoadLevel("MainMenu");
            
        }
		if (Input.GetKeyDown(KeyCode.Escape) && Page == 2 )
        {
            Page = 1;
        }
    }
    
    
    public int Page = 1;
    public GUIStyle NextStyle;
	public GUIStyle BackStyle;
    public void MapMenu()
    {
        gui_Texture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
        // This arrow sets page 1 and the right one sets page 2; each has a null background on the
        // page it leads to, so it draws nothing there.
        if (GUI.Button(new Rect(0.077f * Screen.width, 0.78f * Screen.height, 0.08f * Screen.width, 0.08f * Screen.width), string.Empty, NextStyle))
        {
            Page = 1;
        }
        if (GUI.Button(new Rect(0.87f * Screen.width, 0.78f * Screen.height, 0.08f * Screen.width, 0.08f * Screen.width), string.Empty, BackStyle))
        {
            Page = 2;
        }
		
        // Cells form a 4 by 3 grid, with x at 0.13, 0.33, 0.53 and 0.73 and y at 0.17, 0.38 and
        // 0.59 of the screen; page 2 repeats it for levels 13 to 24.
        if (Page == 1)
        {
			createLevelItem(1, 0.13f, 0.17f);
			createLevelItem(2, 0.33f, 0.17f);
			createLevelItem(3, 0.53f, 0.17f);
			createLevelItem(4, 0.73f, 0.17f);
			
			createLevelItem(5, 0.13f, 0.38f);
			createLevelItem(6, 0.33f, 0.38f);
			createLevelItem(7, 0.53f, 0.38f);
			createLevelItem(8, 0.73f, 0.38f);
			
			createLevelItem(9, 0.13f, 0.59f);
			createLevelItem(10, 0.33f, 0.59f);
			createLevelItem(11, 0.53f, 0.59f);
			createLevelItem(12, 0.73f, 0.59f);
			
			// Arrow styles are set after the arrows were drawn, so after a page switch the new
			// textures show from the next OnGUI pass.
			NextStyle.normal.background = null;
			NextStyle.hover.background = null;
			NextStyle.active.background = null;
		
			
			BackStyle.normal.background = Resources.Load("n-off") as Texture2D;

			BackStyle.hover.background = Resources.Load("n-on") as Texture2D;
			BackStyle.active.background = Resources.Load("n-on") as Texture2D;
        }
        else if (Page == 2)
        {
			
			createLevelItem(13, 0.13f, 0.17f);
			createLevelItem(14, 0.33f, 0.17f);
			createLevelItem(15, 0.53f, 0.17f);
			createLevelItem(16, 0.73f, 0.17f);
			
			createLevelItem(17, 0.13f, 0.38f);
			createLevelItem(18, 0.33f, 0.38f);
			createLevelItem(19, 0.53f, 0.38f);
			createLevelItem(20, 0.73f, 0.38f);
			
			createLevelItem(21, 0.13f, 0.59f);
			createLevelItem(22, 0.33f, 0.59f);
			createLevelItem(23, 0.53f, 0.59f);
			createLevelItem(24, 0.73f, 0.59f);
			
			NextStyle.normal.background = Resources.Load("b-off") as Texture2D;
			NextStyle.hover.background = Resources.Load("b-off") as Texture2D;
			NextStyle.active.background = Resources.Load("b-off") as Texture2D;
		
			
			BackStyle.normal.background = null;
			BackStyle.hover.background = null;
			BackStyle.active.background = null;
        }

        // Sized from the cached w and h; the interstitial call comes before the MainMenu scene
        // load.
        if (GUI.Button(new Rect(0.015f * w, 0.015f * h, 0.2f * w, 0.07f * h), string.Empty, backButtonStyle))
        {
			Debug.Log("bak ads here");
			AdmobMIRETRA_Interstitial._showInterstitial();

			Application.LoadLevel("MainMenu");
        }
        
		
    }
	public void createLevelItem(int level, float x, float y) {
		// An unset key reads 0, so a level with no saved points shows one star.
		int levelPoints = PlayerPrefs.GetInt("Level"+level);
		
		LTRect rect = new LTRect(x * w, y * h, 0.17f * w, 0.2f *h);
        bool Locked;
        // Locked unless LockedLevel plus the number holds a nonzero value.
        if (PlayerPrefs.GetInt("LockedLevel"+level) == 0) 
			Locked = true;
        else
            Locked = false;

        GUI.BeginGroup(rect.rect);
		
		if(!Locked) {
			Rect r = new  Rect(0,0,0.16f*w, 0.2f*h);
			
			int width = (int)r.width;
			int height = (int)r.height;
			
			 if (GUI.Button(r, string.Empty, backgroundTexture))
			{
				isLoadingLevel = true;
			    // Loads by build index behind the loading screen, so scene indices must match
			    // level numbers.
			    StartCoroutine(startLevel(level));
			}

			// Centres the number: with a 200 px wide button the label is 80 px wide and starts at
			// 100 - 40 = 60.
			GUI.Label(new Rect(width*0.5f-0.4f*width*0.5f, height*0.45f, 0.4f*width, 0.4f*height),""+level, labels);


			// Stars by points: 40 or more lights all three, 20 to 39 lights two and 0 to 19 lights
			// one; a negative value matches no branch and draws no stars.
			if(levelPoints >= 40) {
				GUI.DrawTexture(new Rect(0.07f*width, 0.19f*height, 0.3f*width, 0.3f*height), StarActiveTexture);

				GUI.DrawTexture(new Rect(0.37f*width, 0.23f*height, 0.3f*width, 0.3f*height), StarActiveTexture);

				GUI.DrawTexture(new Rect(0.65f*width, 0.19f*height, 0.3f*width, 0.3f*height), StarActiveTexture);
			}
			
			if(levelPoints >= 20 && levelPoints < 40) {
				GUI.DrawTexture(new Rect(0.07f*width, 0.19f*height, 0.3f*width, 0.3f*height), StarActiveTexture);

				GUI.DrawTexture(new Rect(0.37f*width, 0.23f*height, 0.3f*width, 0.3f*height), StarActiveTexture);

				GUI.DrawTexture(new Rect(0.65f*width, 0.19f*height, 0.3f*width, 0.3f*height), StarTexture);
			}
			
			if(levelPoints >= 0 && levelPoints < 20) {
				GUI.DrawTexture(new Rect(0.07f*width, 0.19f*height, 0.3f*width, 0.3f*height), StarActiveTexture);

				GUI.DrawTexture(new Rect(0.37f*width, 0.23f*height, 0.3f*width, 0.3f*height), StarTexture);

				GUI.DrawTexture(new Rect(0.65f*width, 0.19f*height, 0.3f*width, 0.3f*height), StarTexture);
			}
			
		} else {
			// Every locked cell shares buttonStyle, so its background is set to the lock texture
			// again on each call; the click does nothing.
			buttonStyle.normal.background = LevelLockedTexture as Texture2D;
			if(GUI.Button(new Rect(0,0,0.16f*w, 0.2f*h), string.Empty, buttonStyle))
			{
			}
		}
		
		GUI.EndGroup();
	}
	
	public IEnumerator startLevel(int level) {
		asyncOperation = Application.LoadLevelAsync(level);
		// Each pass waits a frame, then looks up the ProgressBar object again and passes the load
		// fraction to its material's _Progress property.
		while (!asyncOperation.isDone) 
		{
			yield return null;
			
			GameObject progressBar = GameObject.Find("ProgressBar");
			progressBar.GetComponent<Renderer>().material.SetFloat("_Progress", asyncOperation.progress);
			
		}
	}
	// graphics
	public void OnGUI()
	{
		GUI.BeginGroup(menuPos);
		GUI.EndGroup();
		GUI.skin = newSkin;
		
		if(isLoadingLevel)
			GUI.DrawTexture(new Rect(0.62f*w, 0.9f*h, 0.3f*w, 0.1f*h), LoadingLevelTexture);	
		
		MapMenu();
	}
	

	
	 public GUIStyle labels;
	 public int GetFontSize(int Ratio)
    {
        return Mathf.Min(Screen.width, Screen.height) / Ratio;
    }
	
}
