/*
 * Main menu drawn with immediate-mode GUI: Start loads textures from Resources into the public
 * styles and computes every rectangle as a fraction of the screen, so it must run before OnGUI
 * uses them. OnGUI draws the logo, a bottom bar of play, more and rate buttons, a sound toggle,
 * and an exit dialog that appears once Escape sets ExitStatus. FixedUpdate orbits this object
 * around target, pausing while a touch is down and taking its direction from the last swipe. The
 * sound choice lives in the PlayerPrefs key "sound" and is mirrored to the icon and
 * AudioListener.pause.
 */
using UnityEngine;

[System.Serializable]
public class NewMenuMn : MonoBehaviour {
	public Texture2D logo;
	public Texture2D bottomLine;
	public GUIStyle playStyle;
	public GUIStyle rateStyle;
	public GUIStyle moreStyle;
	public GUIStyle aboutStyle;
	public GUIStyle exitStyle;
	public GUIStyle soundStyle;
	public Rect logoPos;
	public Rect bottomLinePos;
	public Rect menuPos;
	public Rect playPos;
	public Rect ratePos;
	public Rect morePos;
	public Rect soundPos;
	public Rect backPos;
	public bool ExitStatus;
	public GUIStyle ExitDialog;
	
	public GUIStyle OK;
	public GUIStyle Cancel;
	public Texture2D OkNormal;
	public Texture2D OkHover;
	public Texture2D CancelNormal;
	public Texture2D CancelHover;
	public static bool isMenuAds=true;
	
	public Transform target;
	public float RotationAngle=1;
	public Texture2D soundOn;
	public Texture2D soundOff;
	
	private Vector3 endPosition = Vector3.zero;

	private Vector3 startPosition = Vector3.zero;

	/// <summary>
	/// Cleared when a touch begins and set again when it ends, so the orbit stops while a finger is
	/// down.
	/// </summary>
	private bool rotate=true;
	
	/// <summary>
	/// Degrees turned per fixed step; the sign is picked from the last swipe.
	/// </summary>
	private float direction = -0.2f;
	
	private float startPosX;
	private float endPosX;
	private float deltaX;
	
	public AdmobMIRETRA AdmobMIRETRAObject;

	public AdmobMIRETRA_Interstitial AdmobMIRETRA_InterstitialObject;
	public virtual void  Start (){
	
//*********LOADING TEXTURES AND GUISTYLE*******
		logo = Resources.Load("title") as Texture2D;
		bottomLine = Resources.Load("frame") as Texture2D;
		
		playStyle.normal.background=Resources.Load("PLH") as Texture2D;
		playStyle.hover.background=Resources.Load("PLH") as Texture2D;
		playStyle.active.background=Resources.Load("PLH") as Texture2D;
		
		rateStyle.normal.background=Resources.Load("rate") as Texture2D;
		rateStyle.hover.background=Resources.Load("rate_hover") as Texture2D;
     	rateStyle.active.background=Resources.Load("rate_hover") as Texture2D;
		
		moreStyle.normal.background=Resources.Load("mrh") as Texture2D;
		moreStyle.hover.background=Resources.Load("mrh") as Texture2D;
     	moreStyle.active.background=Resources.Load("more-hover") as Texture2D;
		
//*********POSITIONS TO RECTANGLES*******
		logoPos=new Rect(0.02f*Screen.width,0.1f*Screen.height,0.3f*Screen.width,0.3f*Screen.height);
		bottomLinePos=new Rect(0,0.816f*Screen.height,Screen.width,0.007f*Screen.height);
		menuPos=new Rect(0,0.82f*Screen.height,Screen.width,0.2f*Screen.height);
		// These rects are drawn inside the menuPos group, so they are relative to it; their x
		// offsets use Screen.width, which equals menuPos.width. On 1920x1080, menuPos starts at y
		// 885.6 with height 216, and playPos is 576 by 196.56.
		playPos=new Rect(0,0,0.3f*menuPos.width,0.91f*menuPos.height);
		morePos=new Rect(Screen.width*0.333f,0,0.3f*menuPos.width,0.91f*menuPos.height);
		ratePos=new Rect(Screen.width*0.666f,0,0.34f*menuPos.width,0.91f*menuPos.height);
		// Drawn outside the group, so this rect is in full-screen coordinates near the top-right
		// corner.
		soundPos=new Rect(Screen.width*0.9f,Screen.height*0.015f,Screen.width*0.1f,Screen.height*0.1f);

		//Exit Dialogue
		OkNormal=Resources.Load("true") as Texture2D;
		OkHover=Resources.Load("true") as Texture2D;
		CancelNormal=Resources.Load("false") as Texture2D;
		CancelHover=Resources.Load("false") as Texture2D;
		
		OK.normal.background=OkNormal;
		OK.hover.background=OkHover;
		
		Cancel.normal.background=CancelNormal;
		Cancel.hover.background=CancelHover;
		
		ExitStatus=false;
		
		//Sound
		soundOn= Resources.Load("music_on") as Texture2D;
		soundOff= Resources.Load("music_off") as Texture2D;
		
		// A missing key reads as 0, so a first run shows the off icon and starts with audio paused.
		if(PlayerPrefs.GetInt("sound")==1)
			soundStyle.normal.background=soundOn;
		else
			soundStyle.normal.background=soundOff;
		AudioListener.pause=PlayerPrefs.GetInt("sound")!=1;
	}

	public virtual void  Update (){
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Only opens the dialog; OnGUI handles the answer, and further Escape presses keep it
			// open.
			ExitStatus=true;
		}
	}
	
	public virtual void  FixedUpdate (){
		// Facing is reset toward target each step before the orbit about the world up axis through
		// target's position is applied.
		transform.LookAt(target);
		if(rotate)
			transform.RotateAround (target.position, Vector3.up, direction);
		
		// Every touch is handled in turn, so with several fingers the last one to end decides the
		// direction.
		if(Input.touchCount>0)
		foreach(Touch touch in Input.touches)
		{
			switch(touch.phase)
			{
			case TouchPhase.Began:
				rotate=false;
				startPosX=touch.position.x;
				break;
			case TouchPhase.Moved:
				break;
			case TouchPhase.Stationary:
				break;
			case TouchPhase.Ended:
				rotate=true;
				endPosX=touch.position.x;
				// Swiping from x 800 to x 500 gives deltaX 300, so direction becomes -0.2; a tap
				// with deltaX 0 keeps the previous direction.
				deltaX=startPosX-endPosX;
				if(deltaX>0)
				direction=-0.2f;
				else if(deltaX<0)
				direction=0.2f;
				break;
			}
		}
	}
	
	public virtual void  OnGUI (){
		// The dialog is drawn after the menu so it renders over it.
		showGUI();
		
		//Exit Dialog
		if(ExitStatus)
		{
       		GUI.Box(new Rect(Screen.width*0.2f,Screen.height*0.2f,Screen.width*0.6f,Screen.height*0.6f), string.Empty);
			GUI.Box(new Rect(Screen.width*0.5f,Screen.height*0.3f,0,0), "DO you want to Quit? ", ExitDialog);
			// Both buttons are 12.5% of the width and 10/48 (about 0.208) of the height, which is
			// 225 pixels on a 1080-pixel screen.
			if(GUI.Button(new Rect(Screen.width*0.3f,Screen.height*0.45f,Screen.width*0.125f,Screen.height*(10.0f/48.0f)), string.Empty, OK))
			{ 
				Application.Quit();
			}
			else if(GUI.Button(new Rect(Screen.width*0.58f,Screen.height*0.45f,Screen.width*0.125f,Screen.height*(10.0f/48.0f)), string.Empty, Cancel))
				ExitStatus=false;
		
		}
		
	}
	
	public virtual void  showGUI (){
      	GUI.DrawTexture(logoPos,logo);
		
		// Controls until EndGroup are offset by menuPos's origin and clipped to its area.
		GUI.BeginGroup(menuPos);
		if(GUI.Button(playPos,string.Empty,playStyle))
		{
			// The banner is hidden before the level-select scene loads.
			AdmobMIRETRA._hideBanner();	
			 Application.LoadLevel("LevelsMenu");
		}
		if(GUI.Button(ratePos,string.Empty,rateStyle))
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.exampleapps.carparkingadvance");
		if(GUI.Button(morePos,string.Empty,moreStyle))
			 Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Apps+%26+Games");
		GUI.EndGroup();
			
			// Only stored values 0 and 1 are handled; any other value leaves the icon, the pref
			// and the audio unchanged. The three are updated together so they stay consistent.
			if(GUI.Button(soundPos,string.Empty,soundStyle))
		{
			if(PlayerPrefs.GetInt("sound")==1)
			{
				soundStyle.normal.background=soundOff;
				PlayerPrefs.SetInt("sound",0);
				AudioListener.pause=true;
			}
			else if(PlayerPrefs.GetInt("sound")==0)
			{
				soundStyle.normal.background=soundOn;
				PlayerPrefs.SetInt("sound",1);
				AudioListener.pause=false;
			}
		}
	}
}
