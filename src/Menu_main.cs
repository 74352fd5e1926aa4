/*
 * Runs the main menu: OnGUI draws five buttons, with Play hiding the banner and loading scene 11,
 * About opening a full-screen overlay and Exit quitting. Meanwhile the object named Car drives
 * back and forth behind it, as Update sets steering and motor torque every frame and starts a
 * moveCar coroutine, which reverses the car one unit either side of its start and brakes it for
 * two seconds at each turn.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Menu_main : MonoBehaviour {
	
	
	// Settings
	public GUISkin newSkin;
//	Buttons
	public Texture2D backgroundTexture;
	/// <summary>
	/// Reset in Start after the landscape request; every button rect scales from them.
	/// </summary>
	public float w = Screen.width, h = Screen.height;

	public GUIStyle PlayButtonStyle, AboutButtonStyle, MoreAppsButtonStyle,
		RateButtonStyle, ExitButtonStyle;

	public GameObject FerrariCar;
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider BackLeftWheel;
	public WheelCollider BackRightWheel;
	public float carStartPosition = 0;
	public double lastTimeCar=0;
	/// <summary>
	/// Used directly as motor torque, so its sign picks the drive direction; it flips between -2
	/// and 2 at each turn.
	/// </summary>
	public int carDirection=-2;
	public int carSteerAngle=15;
	/// <summary>
	/// Reaches 3 and resets to 1 on every second turn, which flips carSteerAngle between 15 and
	/// -15.
	/// </summary>
	public int countMoves=1;
	
	public double lastTimeLight=0;
	public int intensity=6;
	
	
	
	//About
	private LTRect AboutWindowRect, MoreAppsButtonRect, BackButtonRect;
	public GUIStyle MoreAppsBtnStyle, BackButtonStyle;
	public Texture2D AboutTexture;
	private bool showAbout = false;
	public AdmobMIRETRA AdmobMIRETRAObject;
	public AdmobMIRETRA_Interstitial AdmobMIRETRA_InterstitialObject;
	public void Start(){
		Screen.orientation = ScreenOrientation.Landscape;
        this.w = Screen.width;
        this.h = Screen.height;
		FerrariCar = GameObject.Find("Car");
		carStartPosition = FerrariCar.transform.position.z;
		
		AboutWindowRect = new LTRect(0, 0, this.w, this.h);
		MoreAppsButtonRect = new LTRect(0.6f * this.w, 0.77f * this.h, 0.3f * this.w, 0.1f * this.h);
		BackButtonRect = new LTRect(0.03f * this.w, 0.928f * this.h, 0.07f * this.w, 0.05f * this.h);
    }
    public void Update()
    {
		FrontLeftWheel.steerAngle = carSteerAngle;
		FrontRightWheel.steerAngle = carSteerAngle;
		FrontLeftWheel.motorTorque = carDirection;
		FrontRightWheel.motorTorque = carDirection;
		// A coroutine starts every frame; most end at once, and the one that finds a bound crossed
		// switches carDirection before its wait, so later ones skip that branch.
		StartCoroutine(moveCar());
    }
	
	
	public IEnumerator moveCar(){
		// With a start z of 10, direction -2 turns once z is 9 or less, and direction 2 once it is
		// 11 or more.
		if(carDirection == -2)
			if( FerrariCar.transform.position.z <= (carStartPosition - 1) ){
			carDirection = 2;
			countMoves++;
			if(countMoves>2){
				FrontLeftWheel.steerAngle = 0;
				FrontRightWheel.steerAngle = 0;
				countMoves=1;
				if(carSteerAngle ==15)
					carSteerAngle = -15;
				else
					carSteerAngle = 15;	
			}
			/// back car
			FrontLeftWheel.brakeTorque = 1000f;
			FrontRightWheel.brakeTorque = 1000f;
			BackLeftWheel.brakeTorque = 1000f;
			BackRightWheel.brakeTorque = 1000f;
					
			// All four wheels stay braked for two seconds before the brakes release and the new
			// torque can move the car.
			yield return new WaitForSeconds(2);
				
			FrontLeftWheel.brakeTorque = 0f;
			FrontRightWheel.brakeTorque = 0f;
			BackLeftWheel.brakeTorque = 0f;
			BackRightWheel.brakeTorque = 0f;
			yield break;
		}
		
			if(carDirection == 2)
			if( FerrariCar.transform.position.z >= (carStartPosition + 1) ){
			carDirection = -2;
			countMoves++;
			if(countMoves>2){
				FrontLeftWheel.steerAngle = 0;
				FrontRightWheel.steerAngle = 0;
				countMoves=1;
				if(carSteerAngle ==15)
					carSteerAngle = -15;
				else
					carSteerAngle = 15;	
			}
			/// back car
			FrontLeftWheel.brakeTorque = 1000f;
			FrontRightWheel.brakeTorque = 1000f;
			BackLeftWheel.brakeTorque = 1000f;
			BackRightWheel.brakeTorque = 1000f;
					
			yield return new WaitForSeconds(2);
				
			FrontLeftWheel.brakeTorque = 0f;
			FrontRightWheel.brakeTorque = 0f;
			BackLeftWheel.brakeTorque = 0f;
			BackRightWheel.brakeTorque = 0f;
				
		}
	}
	
	
	public void DrawMainMenu(){
		
			if(GUI.Button(new  Rect( 0.7f*this.w, 0.8f*this.h, 0.2f*this.w, 0.1f*this.h), string.Empty, PlayButtonStyle)) {
				AdmobMIRETRA._hideBanner();
				Application.LoadLevel(11);
			}
		
		if(GUI.Button(new Rect( 0.7f*this.w, 0.25f*this.h, 0.2f*this.w, 0.1f*this.h), string.Empty, AboutButtonStyle))
			 showAbout = true;
		   
		if(GUI.Button(new  Rect( 0.7f*this.w, 0.4f*this.h, 0.2f*this.w, 0.1f*this.h), string.Empty, RateButtonStyle)) {
        }
		
	   if(GUI.Button(new  Rect( 0.7f*this.w, 0.55f*this.h, 0.2f*this.w, 0.1f*this.h), string.Empty, MoreAppsButtonStyle)) {
		}
		
		if(GUI.Button(new Rect( 0.7f*this.w, 0.7f*this.h, 0.2f*this.w, 0.1f*this.h), string.Empty, ExitButtonStyle))
				Application.Quit();
		
	}
	
    public void OnGUI()
    {
		GUI.skin = newSkin;
		DrawMainMenu();
		// Drawn after the main menu, so the overlay covers those buttons.
		if(this.showAbout) 
				ShowAboutWindow();
		
    }
	
	public void ShowAboutWindow(){
		 GUI.BeginGroup(AboutWindowRect.rect);
		 
	   GUI.DrawTexture(AboutWindowRect.rect, this.AboutTexture);
		   
	   if(GUI.Button(MoreAppsButtonRect.rect, string.Empty, MoreAppsBtnStyle)) {
		}
		   
	   // Clearing the flag stops the overlay from being drawn on later OnGUI passes.
	   if(GUI.Button(this.BackButtonRect.rect, string.Empty, this.BackButtonStyle))
				this.showAbout = false;
	   
	   
	   GUI.EndGroup();
	}
}
