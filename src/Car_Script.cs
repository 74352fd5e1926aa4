/*
 * Drives a touch-controlled car through one timed level and draws its controls, clock and
 * end-of-level dialogs with Unity's immediate-mode GUI. Start loads textures, sets the level's
 * time limit and camera pose, and lays out every rect as a fraction of the screen size. Update
 * turns touches and the steering-wheel angle into torque and steer angle each frame. OnGUI,
 * through showGUI, counts the clock down and chooses a dialog. The flags isCrashed,
 * levelCompleted, timeOver and isPaused are set by collisions, keys and buttons, and they decide
 * both which dialog is drawn and whether the driving controls appear. Dialogs slide in with
 * LeanTween; on success, chained AnimateStar calls reveal up to three stars according to the
 * seconds left.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

[Serializable]
public class Car_Script : MonoBehaviour
{
	public WheelCollider FrontLeftWheel;
	
	public WheelCollider FrontRightWheel;
	
	public WheelCollider BackLeftWheel;
	
	public WheelCollider BackRightWheel;
	
	/// <summary>
	/// Update indexes this array with CurrentGear, which starts at 0, so it must hold at least one
	/// entry. Each ratio multiplies wheel rpm into engine rpm and divides EngineTorque into wheel
	/// torque.
	/// </summary>
	public float[] GearRatio;
	
	/// <summary>
	/// Index into GearRatio. ShiftGears changes it, and showGUI sets it back to 0 on every GUI pass
	/// while the driving controls are drawn.
	/// </summary>
	private int CurrentGear = 0;
	
	public float EngineTorque = 800f;
	
	/// <summary>
	/// Upper and lower engine-rpm thresholds at which ShiftGears searches for another gear.
	/// </summary>
	private float MaxEngineRPM = 3000.0f;
	
	private float MinEngineRPM = 1000.0f;
	
	private float EngineRPM = 0.0f;
	
	public AudioClip CarAccelerationClip;
	
	public AudioClip CrashClip;
	
	private int score = 0;
	
	private bool isCrashed = false;
	
	private bool levelCompleted = false;
	
	private bool timeOver = false;
	
	public GUIStyle crashButtonsGUI;
	
	private bool isPaused = false;
	
	/// <summary>
	/// Static, so every instance and any other script share one steering flag. While it is set,
	/// Update reads touchPosition as the finger on the wheel.
	/// </summary>
	[NonSerialized]
	public static bool isSteering = false;
	
	public Rect steeringArea;
	
	[NonSerialized]
	public static Rect movementBtnsRect;
	
	public Rect btnForwardRect;
	
	public Rect btnBackwardRect;
	
	public Rect btnBrakeRect;
	
	public Rect tglbtnParkingRect;
	
	public GUIStyle tglbtnStyle;
	
	private Texture ForwardButtonNormalText;
	
	private Texture ForwardButtonActiveText;
	
	private Texture BrakeButtonNormalText;
	
	private Texture BrakeButtonActiveText;
	
	private Texture ParkingToggleBtn;
	
	private Texture ReverseToggleBtn;
	
	public bool ForwardButtonPressed = false;
	
	public bool BackwardButtonPressed = false;
	
	public bool BrakeButtonPressed = false;
	
	public bool isParkingGear = true;
	
	/// <summary>
	/// The angle, in degrees, that showGUI rotates the steering texture by. It mirrors wheelAngle.
	/// </summary>
	public float rotAngle = 0.0f;
	
	public Texture2D steeringTexture;
	
	private Vector2 size = new Vector2(280f, 280f);
	
	public Vector2 pos = new Vector2(0f, 0f);
	
	[NonSerialized]
	public static Rect rect;
	
	public Vector2 pivot = new Vector2(0f, 0f);
	
	/// <summary>
	/// Throttle input. Update multiplies it into motor torque and then resets it to 0, so it only
	/// takes effect for frames in which it is set again before Update runs.
	/// </summary>
	public float yAxis = 0.0f;
	
	/// <summary>
	/// Steering input derived from wheelAngle / 125. At the ±500 clamp it reaches ±4, which gives a
	/// wheel steer angle of ±60 degrees.
	/// </summary>
	public float xAxis = 0.0f;
	
	public GUIStyle textStyle;
	
	/// <summary>
	/// Whole seconds since the level loaded, plus one. It freezes while the car is crashed, the
	/// level is complete or the game is paused, and the countdown is taken from it.
	/// </summary>
	private int startTime;
	
	/// <summary>
	/// Time limit in seconds. Start sets it per level, and each resume lengthens it by the time
	/// spent paused.
	/// </summary>
	private double timeDuration = 90.0;
	
	/// <summary>
	/// Live TouchTracker objects. trackerLookup maps a fingerId to its tracker, and ended fingers
	/// map to null.
	/// </summary>
	public ArrayList trackers = new ArrayList();
	
	public Hashtable trackerLookup = new Hashtable();
	
	/// <summary>
	/// Lets each dialog start its slide-in tween only once. A resume sets it back to true.
	/// </summary>
	private bool firstStart = true;
	
	private float animationTime = 0.4f;
	
	public Texture2D Star;
	
	public Texture2D StarActive;
	
	public Texture2D DialogTexture;
	
	public Texture2D TitleTexture;
	
	public Texture2D LevelFailedTexture;
	
	public Texture2D LevelPausedTexture;
	
	/// <summary>
	/// Screen size read when the object is constructed. Start reads it again after forcing
	/// landscape orientation, and all layout rects are fractions of these two values.
	/// </summary>
	private float w = Screen.width;
	
	private float h = Screen.height;
	
	private LTRect Star1Rect;
	
	private LTRect Star2Rect;
	
	private LTRect Star3Rect;
	
	private LTRect Star1ActiveRect;
	
	private LTRect Star2ActiveRect;
	
	private LTRect Star3ActiveRect;
	
	private LTRect DialogBoxRect;
	
	private LTRect DialogBoxFRect;
	
	private LTRect DialogBoxPRect;
	
	private LTRect LevelsMenuRect;
	
	private LTRect LevelsMenuFRect;
	
	private LTRect LevelsMenuPRect;
	
	private LTRect RestartLevelRect;
	
	private LTRect NextLevelRect;
	
	private LTRect NextLevelPRect;
	
	private LTRect NextLevelFRect;
	
	private LTRect ResumeRect;
	
	private LTRect ResumePRect;
	
	private LTRect GroupRect;
	
	private LTRect CameraRect;
	
	private LTRect PausedRect;
	
	public GUIStyle LevelsButtonStyle;
	
	public GUIStyle RestartButtonStyle;
	
	public GUIStyle ResumeButtonStyle;
	
	public GUIStyle NextButtonStyle;
	
	public GUIStyle CameraButtonStyle;
	
	public GUIStyle PausedButtonStyle;
	
	public Texture2D NormalViewTex;
	
	public Texture2D BirdViewTex;
	
	public Texture2D HudViewTex;
	
	[NonSerialized]
	public static bool CameraViewChanged = false;
	
	/// <summary>
	/// The camera view that setCameraView cycles through.
	/// </summary>
	private eCameraAngles cameraCurrentView = eCameraAngles.Normal;
	
	/// <summary>
	/// Seconds left, as shown by the clock text. OnGUI sets it after showGUI, so the text shows the
	/// value from the previous GUI pass.
	/// </summary>
	public int Etimer = 0;
	
	/// <summary>
	/// startTime captured at the moment of pausing, so that resuming can add the paused span to
	/// timeDuration.
	/// </summary>
	public int timer = 0;
	
	private GameObject BrakeIndicators;
	
	/// <summary>
	/// Limit, in degrees, for how far the virtual wheel can turn either way.
	/// </summary>
	public float maximumAngle = 500f;
	
	public Vector2 deltaPivot = new Vector2(0f, 0f);
	
	/// <summary>
	/// Speed, in degrees per second, at which a released wheel returns to centre.
	/// </summary>
	public float wheelFreeSpeed = 300f;
	
	public float wheelAngle = 0.0f;
	
	public Vector2 wheelCenter = new Vector2(0f, 0f);
	
	/// <summary>
	/// The touch angle from the previous frame. Update steers by the difference between it and the
	/// current angle.
	/// </summary>
	public float wheelTempAngle = 0f;
	
	public Vector2 touchPosition = new Vector2(0f, 0f);
	
	public bool Pause = false;
	
	public GUITexture Chances;
	
	public Texture three;
	
	public Texture two;
	
	public Texture one;
	
	public Texture zero;
	
	/// <summary>
	/// Remaining hits on a RedBlock. Start sets it to 3; at 0 the car is crashed.
	/// </summary>
	public int TotalChance = 0;
	
	/// <summary>
	/// Time of the last hit that counted. It spaces counted hits at least 1.5 seconds apart.
	/// </summary>
	public float lastTime = 0.0f;
	
	/// <summary>
	/// Shared by the crash and time-over paths, so the game-over interstitial is requested at most
	/// once in a level.
	/// </summary>
	public bool isDeathAds = true;
	
	public Texture timeBar;
	
	public GUITexture TimeTexture;
	
	public GUIText Timee;
	
	public GUITexture level;
	
	public GUIText level_No;
	
	public AdmobMIRETRA AdmobMIRETRAObject;
	
	public AdmobMIRETRA_Interstitial AdmobMIRETRA_InterstitialObject;
	
	public virtual void Awake()
	{
		// A placeholder value. showGUI overwrites startTime on the first GUI pass in which the car
		// is still running.
		startTime = (int)Time.time;
	}
	
	public virtual void Start()
	{
		// A stored "sound" of 1 unpauses audio and 0 pauses it; any other value leaves
		// AudioListener.pause as it is.
		if (PlayerPrefs.GetInt("sound") == 1) AudioListener.pause = false; else if (PlayerPrefs.GetInt("sound") == 0) AudioListener.pause = true;
		int levelIndex = Application.loadedLevel;
		// Levels 13, 14 and 21 to 24 get 90 seconds, and the other levels from 1 to 24 get 60. Any
		// other index keeps the field's default of 90.
		if (levelIndex == 1) timeDuration = 60; else if (levelIndex == 2) timeDuration = 60; else if (levelIndex == 3) timeDuration = 60; else if (levelIndex == 4) timeDuration = 60; else if (levelIndex == 5) timeDuration = 60; else if (levelIndex == 6) timeDuration = 60; else if (levelIndex == 7) timeDuration = 60; else if (levelIndex == 8) timeDuration = 60; else if (levelIndex == 9) timeDuration = 60; else if (levelIndex == 10) timeDuration = 60; else if (levelIndex == 11) timeDuration = 60; else if (levelIndex == 12) timeDuration = 60; else if (levelIndex == 13) timeDuration = 90; else if (levelIndex == 14) timeDuration = 90; else if (levelIndex == 15) timeDuration = 60; else if (levelIndex == 16) timeDuration = 60; else if (levelIndex == 17) timeDuration = 60; else if (levelIndex == 18) timeDuration = 60; else if (levelIndex == 19) timeDuration = 60; else if (levelIndex == 20) timeDuration = 60; else if (levelIndex == 21) timeDuration = 90; else if (levelIndex == 22) timeDuration = 90; else if (levelIndex == 23) timeDuration = 90; else if (levelIndex == 24) timeDuration = 90;
		firstStart = true;
		isCrashed = false;
		levelCompleted = false;
		timeOver = false;
		isPaused = false;
		CameraViewChanged = false;
		cameraCurrentView = eCameraAngles.Normal;
		NextButtonStyle.normal.background = (Texture2D)Resources.Load("coming-off");
		NextButtonStyle.hover.background = (Texture2D)Resources.Load("coming-on");
		NextButtonStyle.active.background = (Texture2D)Resources.Load("coming-on");
		RestartButtonStyle.normal.background = (Texture2D)Resources.Load("rst-off");
		RestartButtonStyle.hover.background = (Texture2D)Resources.Load("rst-off");
		RestartButtonStyle.active.background = (Texture2D)Resources.Load("rst-off");
		ResumeButtonStyle.normal.background = (Texture2D)Resources.Load("resm-off");
		ResumeButtonStyle.hover.background = (Texture2D)Resources.Load("resm-off");
		ResumeButtonStyle.active.background = (Texture2D)Resources.Load("resm-off");
		LevelsButtonStyle.normal.background = (Texture2D)Resources.Load("main-off");
		LevelsButtonStyle.hover.background = (Texture2D)Resources.Load("main-off");
		LevelsButtonStyle.active.background = (Texture2D)Resources.Load("main-off");
		PausedButtonStyle.normal.background = (Texture2D)Resources.Load("pse-off");
		PausedButtonStyle.hover.background = (Texture2D)Resources.Load("pse-off");
		PausedButtonStyle.active.background = (Texture2D)Resources.Load("pse-off");
		TitleTexture = (Texture2D)Resources.Load("completed-frame");
		LevelFailedTexture = (Texture2D)Resources.Load("failed-frame");
		LevelPausedTexture = (Texture2D)Resources.Load("pause-frame");
		ParkingToggleBtn = (Texture)Resources.Load("parking");
		ReverseToggleBtn = (Texture)Resources.Load("reverse");
		BrakeButtonNormalText = (Texture)Resources.Load("brakes-off");
		BrakeButtonActiveText = (Texture)Resources.Load("brakes-on");
		ForwardButtonNormalText = (Texture)Resources.Load("accel-off");
		ForwardButtonActiveText = (Texture)Resources.Load("accel-on");
		steeringTexture = (Texture2D)Resources.Load("Steering");
		CameraButtonStyle.normal.background = (Texture2D)Resources.Load("backview");
		NormalViewTex = (Texture2D)Resources.Load("backview");
		BirdViewTex = (Texture2D)Resources.Load("topview");
		HudViewTex = (Texture2D)Resources.Load("steerview");
		BrakeIndicators = GameObject.Find("BackLights");
		GameObject.Find("StartEngineAudioSource").GetComponent<AudioSource>().Play();
		GetComponent<AudioSource>().clip = CarAccelerationClip;
		GetComponent<AudioSource>().PlayDelayed(2);
		CrashClip = (AudioClip)Resources.Load("Crash");
		// The camera starts at the car with the car's rotation, is turned by the pitch and the
		// half-turn yaw, and is then moved 10 units along the car's forward axis and 4 along its
		// up axis. setCameraView works from this pose.
		transform.FindChild("Main Camera").transform.position = transform.position;
		transform.FindChild("Main Camera").transform.rotation = Quaternion.identity;
		transform.FindChild("Main Camera").transform.rotation = transform.rotation;
		transform.FindChild("Main Camera").transform.Rotate(new Vector3(21.80141f, 180, 0));
		transform.FindChild("Main Camera").transform.position = transform.FindChild("Main Camera").transform.position + transform.forward * 10 + transform.up * 4;
		transform.FindChild("MirrorCamera").gameObject.SetActive(false);
		Matrix4x4 mirrorProjection = transform.FindChild("MirrorCamera").GetComponent<Camera>().projectionMatrix;
		// Scaling x by -1 in the projection matrix flips the mirror camera's image left to right.
		// The mirror camera stays inactive until the Hud view.
		mirrorProjection *= Matrix4x4.Scale(new Vector3(-1, 1, 1));
		transform.FindChild("MirrorCamera").GetComponent<Camera>().projectionMatrix = mirrorProjection;
		Vector3 centerOfMass = GetComponent<Rigidbody>().centerOfMass;
		// Only the height of the centre of mass is changed, to 0.2 in the rigidbody's local space.
		centerOfMass.y = 0.2f;
		GetComponent<Rigidbody>().centerOfMass = centerOfMass;
		// UpdateSettings reads w and h here, before they are refreshed for the new orientation.
		// showGUI calls it again on every pass with the updated values.
		UpdateSettings();
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		w = Screen.width;
		h = Screen.height;
		timeBar = (Texture)Resources.Load("time");
		TimeTexture.texture = timeBar;
		// Same fractions for the clock panel. At 1280×720 the inset is 992, 633.6, 153.6 and 64.8
		// pixels.
		TimeTexture.pixelInset = new Rect(w * 0.775f, h * 0.88f, w * 0.12f, h * 0.09f);
		Timee.transform.position = new Vector3(0.83f, 0.92f, 1);
		Timee.font = (Font)Resources.Load("francen");
		Timee.fontSize = GetFontSize(20);
		Star1Rect = new LTRect(0.38f * w, 0.285f * h, 0.06f * w, 0.06f * w);
		Star2Rect = new LTRect(0.48f * w, 0.3f * h, 0.06f * w, 0.06f * w);
		Star3Rect = new LTRect(0.58f * w, 0.285f * h, 0.06f * w, 0.06f * w);
		Star1ActiveRect = new LTRect(-0.4f * w, 0.99f * h, 0.9f * w, 0.9f * w);
		Star2ActiveRect = new LTRect(-0.4f * w, 0.99f * h, 0.9f * w, 0.9f * w);
		Star3ActiveRect = new LTRect(-0.4f * w, 0.99f * h, 0.9f * w, 0.9f * w);
		CameraRect = new LTRect(0.9f * w, 0.01f * h, 0.09f * w, 0.09f * w);
		PausedRect = new LTRect(0, 0.015f * h, 0.08f * w, 0.08f * w);
		steeringArea = new Rect(0, 0, 400, h);
		movementBtnsRect = new Rect(0.6f * w, 0.35f * h, 0.4f * w, 0.7f * h);
		btnForwardRect = new Rect(0.88f * w, 0.75f * h, 0.1f * w, 0.22f * h);
		btnBrakeRect = new Rect(0.735f * w, 0.82f * h, 0.125f * w, 0.15f * h);
		btnBackwardRect = new Rect(0.67f * w, 0.88f * h, 0.1f * w, 0.1f * h);
		tglbtnParkingRect = new Rect(0.89f * w, 0.25f * h, 0.08f * w, 0.25f * w);
		GroupRect = new LTRect(0.8f * w, 0, w, h);
		// Each dialog box is centred: x = 0.5w minus half of its width 0.5w, which is 0.25w, and
		// the same pattern applies in y. At 1280×720 the success box is at (320, 72) and measures
		// 640×576.
		DialogBoxRect = new LTRect(0.5f * w - 0.5f * (0.5f * w), 0.5f * h - 0.5f * (0.8f * h), 0.5f * w, 0.8f * h);
		DialogBoxPRect = new LTRect(0.5f * w - 0.5f * (0.5f * w), 0.5f * h - 0.5f * (0.7f * h), 0.5f * w, 0.7f * h);
		DialogBoxFRect = new LTRect(0.5f * w - 0.5f * (0.5f * w), 0.5f * h - 0.5f * (0.55f * h), 0.5f * w, 0.55f * h);
		// The button rects sit inside GroupRect. They are horizontally centred with a width of
		// 0.33w, and rects sharing a prefix but ending in F or P belong to the failed and paused
		// dialogs.
		NextLevelRect = new LTRect(0.5f * w - 0.5f * (0.33f * w), 0.44f * h, 0.33f * w, 0.07f * w);
		RestartLevelRect = new LTRect(0.5f * w - 0.5f * (0.33f * w), 0.59f * h, 0.33f * w, 0.07f * w);
		LevelsMenuRect = new LTRect(0.5f * w - 0.5f * (0.33f * w), 0.74f * h, 0.33f * w, 0.07f * w);
		ResumeRect = new LTRect(0.5f * w - 0.5f * (0.33f * w), 0.59f * h, 0.33f * w, 0.06f * w);
		NextLevelFRect = new LTRect(0.5f * w - 0.5f * (0.33f * w), 0.38f * h, 0.33f * w, 0.07f * w);
		LevelsMenuFRect = new LTRect(0.5f * w - 0.5f * (0.33f * w), 0.55f * h, 0.33f * w, 0.07f * w);
		NextLevelPRect = new LTRect(0.5f * w - 0.5f * (0.33f * w), 0.35f * h, 0.33f * w, 0.07f * w);
		ResumePRect = new LTRect(0.5f * w - 0.5f * (0.33f * w), 0.5f * h, 0.33f * w, 0.07f * w);
		LevelsMenuPRect = new LTRect(0.5f * w - 0.5f * (0.33f * w), 0.65f * h, 0.33f * w, 0.07f * w);
		deltaPivot = default(Vector2);
		// Takes the centre that UpdateSettings gave pivot, which is the point the finger angle is
		// measured around.
		wheelCenter = pivot;
		three = Resources.Load("three") as Texture;
		two = Resources.Load("two") as Texture;
		one = Resources.Load("one") as Texture;
		zero = Resources.Load("zero") as Texture;
		TotalChance = 3;
		lastTime = Time.time;
		level.pixelInset = new Rect(Screen.width * 0.08f, Screen.height * 0.88f, Screen.width * 0.155f, Screen.height * 0.09f);
		level_No.transform.position = new Vector3(0.155f, 0.92f, 1);
		level_No.font = (Font)Resources.Load("francen");
		level_No.fontSize = GetFontSize(20);
	}
	
	public virtual void Update()
	{
		// Drag rises with speed; at 25 units per second it is 0.1.
		GetComponent<Rigidbody>().drag = GetComponent<Rigidbody>().velocity.magnitude / 250;
		// Engine rpm is the rear wheels' average multiplied by the current ratio. Rear wheels at
		// 100 and 120 rpm with a ratio of 4 give 440.
		EngineRPM = (BackRightWheel.rpm + BackLeftWheel.rpm) / 2 * GearRatio[CurrentGear];
		ShiftGears();
		// The pitch is at least 1 and capped at 2 on the next line. At an EngineRPM of 75 it
		// reaches 1.5, and at 150 or more it is held at 2.
		GetComponent<AudioSource>().pitch = Mathf.Abs(EngineRPM / MaxEngineRPM) * 20 + 1;
		if (GetComponent<AudioSource>().pitch > 2.0) GetComponent<AudioSource>().pitch = 2.0f;
		// Only the front wheels are driven. Torque is divided by the gear ratio and scaled by
		// yAxis, so with a yAxis of 0 no torque is applied.
		FrontLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * yAxis;
		FrontRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * yAxis;
		// The steer angle is 15 degrees for each unit of xAxis.
		FrontLeftWheel.steerAngle = 15 * xAxis;
		FrontRightWheel.steerAngle = 15 * xAxis;
		yAxis = 0;
		// All brake torques are cleared every frame, so braking has to be applied anew after each
		// Update to last.
		FrontLeftWheel.brakeTorque = 0;
		FrontRightWheel.brakeTorque = 0;
		BackLeftWheel.brakeTorque = 0;
		BackRightWheel.brakeTorque = 0;
		// Trackers are cleaned before this frame's touches are applied. Any tracker whose isDirty
		// is still false afterwards is treated as stale below.
		foreach (TouchTracker cleanedTracker in trackers)
		{
			cleanedTracker.Clean();
		}
		Touch[] touches = Input.touches;
		for (int touchIndex = 0; touchIndex < touches.Length; touchIndex++)
		{
			// The Hashtable returns null both for a finger it has never seen and for one already
			// ended, so either case begins a new tracker.
			TouchTracker tracker = (TouchTracker)trackerLookup[touches[touchIndex].fingerId];
			if (tracker != null) tracker.Update(touches[touchIndex]); else tracker = BeginTracking(touches[touchIndex]);
			// A touch that begins and ends in the same frame is started and ended in the same
			// pass.
			if (touches[touchIndex].phase == TouchPhase.Ended) EndTracking(tracker);
		}
		// Stale trackers are collected first because EndTracking removes them from trackers, and
		// removing items from an ArrayList while enumerating it throws.
		ArrayList staleTrackers = new ArrayList();
		foreach (TouchTracker checkedTracker in trackers)
		{
			if (!checkedTracker.isDirty)
			{
				staleTrackers.Add(checkedTracker);
			}
		}
		foreach (TouchTracker staleTracker in staleTrackers)
		{
			EndTracking(staleTracker);
		}
		// Escape toggles pause. On resume, the time spent paused is added to timeDuration so the
		// countdown does not lose it, unless the level is complete and its clock already stopped.
		// A resume also clears firstStart, so the dialog shown next runs its own setup.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			isPaused = !isPaused;
			if (isPaused)
			{
				Debug.Log("Pause Ads here");
				AdmobMIRETRA_Interstitial._showInterstitial();
				timer = startTime;
				transform.GetComponent<Rigidbody>().Sleep();
			}
			else
			{
				CameraViewChanged = false;
				if (!levelCompleted)
				{
					timeDuration += (Time.timeSinceLevelLoad - timer);
					firstStart = true;
				}
			}
		}
		if (isSteering)
		{
			// touchPosition.y is flipped against Screen.height to match the top-down GUI space in
			// which wheelCenter is computed.
			touchPosition = new Vector2(touchPosition.x, Screen.height - touchPosition.y);
			float touchAngle = Vector2.Angle(Vector2.up, touchPosition - wheelCenter);
			// Within 20 pixels of the centre the angle is unstable, so the wheel does not move
			// there, although wheelTempAngle is still updated.
			if (Vector2.Distance(touchPosition, wheelCenter) > 20f)
				if (touchPosition.x > wheelCenter.x) wheelAngle -= touchAngle - wheelTempAngle; else wheelAngle += touchAngle - wheelTempAngle;
			// The clamp runs before SetWheelRotation, so xAxis never uses an angle beyond
			// ±maximumAngle.
			if (wheelAngle > maximumAngle) wheelAngle = maximumAngle; else if (wheelAngle < -maximumAngle) wheelAngle = -maximumAngle;
			SetWheelRotation(wheelAngle);
			wheelTempAngle = touchAngle;
		}
		else if (!Mathf.Approximately(0, wheelAngle))
		{
			// When the wheel is released it springs back by wheelFreeSpeed degrees per second. At
			// 300 and 60 fps that is 5 degrees per frame, and once the step would overshoot, the
			// angle snaps to 0 and is handed on like every other step.
			float returnStep = wheelFreeSpeed * Time.deltaTime;
			if (Mathf.Abs(returnStep) > Mathf.Abs(wheelAngle)) wheelAngle = 0;
			else
			{
				if (wheelAngle > 0) wheelAngle -= returnStep; else wheelAngle += returnStep;
			}
			SetWheelRotation(wheelAngle);
		}
	}
	
	/// <summary>
	/// Takes the wheelAngle field rather than its parameter. Every caller passes that same field,
	/// so the two agree. With 125 degrees, xAxis becomes 1 and the front wheels steer 15 degrees.
	/// </summary>
	public virtual void SetWheelRotation(float WheelAngle)
	{
		rotAngle = wheelAngle;
		xAxis = wheelAngle / 125;
	}
	
	public virtual void OnCollisionEnter(Collision contact)
	{
		if (contact.gameObject.name == "RedBlock")
		{
			// Hits less than 1.5 seconds after the previous counted hit, or after Start, are
			// ignored. The counter steps 3 → 2 → 1 → 0, and the texture changes at each step.
			if (Time.time - lastTime >= 1.5f)
			{
				TotalChance--;
				lastTime = Time.time;
				if (TotalChance == 2) Chances.texture = two;
				else if (TotalChance == 1) Chances.texture = one;
				else if (TotalChance == 0)
				{
					isCrashed = true;
					Chances.texture = zero;
					if (isDeathAds)
					{
						Debug.Log("game over ds here");
						AdmobMIRETRA_Interstitial._showInterstitial();
						isDeathAds = false;
					}
				}
			}
		}
		// Touching the object named "win" completes the level. showGUI then saves the score and
		// shows the success dialog.
		if (contact.gameObject.name == "win")
		{
			levelCompleted = true;
			AdmobMIRETRA_Interstitial._showInterstitial();
			Debug.Log("level complt Ads here");
		}
	}
	
	/// <summary>
	/// Both checks run against the same EngineRPM, which is not recalculated between them. Going up
	/// picks the lowest gear whose ratio keeps front-right rpm times that ratio under MaxEngineRPM.
	/// Going down picks the highest gear that keeps it over MinEngineRPM. If no gear fits,
	/// CurrentGear stays as it is. Example: ratios {4, 2}, front-right rpm 1000 and EngineRPM 3200
	/// give 4000, then 2000, so gear 1 is chosen.
	/// </summary>
	public virtual void ShiftGears()
	{
		int appropriateGear;
		if (EngineRPM >= MaxEngineRPM)
		{
			appropriateGear = CurrentGear;
			for (int i = 0; i < GearRatio.Length; i++)
				if (FrontRightWheel.rpm * GearRatio[i] < MaxEngineRPM)
				{
					appropriateGear = i;
					break;
				}
			CurrentGear = appropriateGear;
		}
		if (EngineRPM <= MinEngineRPM)
		{
			appropriateGear = CurrentGear;
			for (int j = GearRatio.Length - 1; j >= 0; j--)
				if (FrontRightWheel.rpm * GearRatio[j] > MinEngineRPM)
				{
					appropriateGear = j;
					break;
				}
			CurrentGear = appropriateGear;
		}
	}
	
	public virtual void UpdateSettings()
	{
		// The wheel is a square with sides of 0.25w, placed at 0.02w, 0.54h, and pivot is its
		// centre. At 1280×720 that is a 320-pixel square at (25.6, 388.8) with its pivot at
		// (185.6, 548.8).
		pos = new Vector2(150f, h - 150);
		rect = new Rect(0.02f * w, 0.54f * h, 0.25f * w, 0.25f * w);
		pivot = new Vector2(rect.xMin + rect.width * 0.5f, rect.yMin + rect.height * 0.5f);
	}
	
	public virtual void OnGUI()
	{
		showGUI();
		// Uses startTime as showGUI just set it. With a timeDuration of 60 at 10.4 seconds,
		// startTime is 11 and Etimer is 49.
		Etimer = (int)(timeDuration - startTime);
	}
	
	/// <summary>
	/// Each dialog slides GroupRect in from x = 0.8·w to 0 once, guarded by firstStart. Any dialog
	/// shown later reuses the group already in place without sliding it again; after a resume it
	/// runs its own setup once more.
	/// </summary>
	public virtual void ShowDialog(eDialogs dialog)
	{		
		CameraViewChanged = true;
		if (dialog == eDialogs.Success)
		{
			GUI.BeginGroup(GroupRect.rect);
			GUI.DrawTexture(DialogBoxRect.rect, TitleTexture);
			if (GUI.Button(LevelsMenuRect.rect, string.Empty, LevelsButtonStyle))
			{
				Debug.Log("main menu Ads here");
				AdmobMIRETRA_Interstitial._showInterstitial();
				Application.LoadLevel("MainMenu");
			}
			if (GUI.Button(RestartLevelRect.rect, string.Empty, RestartButtonStyle)) Application.LoadLevel(Application.loadedLevelName);
			if (GUI.Button(NextLevelRect.rect, string.Empty, NextButtonStyle)) Application.LoadLevel(Application.loadedLevel + 1);
			GUI.DrawTexture(Star1ActiveRect.rect, StarActive);
			GUI.DrawTexture(Star2ActiveRect.rect, StarActive);
			GUI.DrawTexture(Star3ActiveRect.rect, StarActive);
			GUI.EndGroup();
			if (firstStart)
			{
				firstStart = false;
				LeanTween.move(GroupRect, new Vector2(0 * w, 0 * h), 1f, "ease", LeanTweenType.easeOutBack, "onComplete", new Action<int>(AnimateStar), "onCompleteParam", 1);
				LeanTween.alpha(Star1ActiveRect, 0, 0, "ease", LeanTweenType.easeOutQuad);
				// Moves the large 0.9w star so its centre lands at (0.25w, 0.4h): its x is 0.25w −
				// 0.45w = −0.2w, and −0.2w plus half its width (0.45w) gives 0.25w. The other two
				// stars use 0.44w and 0.63w.
				LeanTween.move(Star1ActiveRect, new Vector2(0.25f * w - 0.45f * w, 0.4f * h - 0.45f * w), 0, "ease", LeanTweenType.easeOutQuad);
				LeanTween.alpha(Star2ActiveRect, 0, 0, "ease", LeanTweenType.easeOutQuad);
				LeanTween.move(Star2ActiveRect, new Vector2(0.44f * w - 0.45f * w, 0.4f * h - 0.45f * w), 0, "ease", LeanTweenType.easeOutQuad);
				LeanTween.alpha(Star3ActiveRect, 0, 0, "ease", LeanTweenType.easeOutQuad);
				LeanTween.move(Star3ActiveRect, new Vector2(0.63f * w - 0.45f * w, 0.4f * h - 0.45f * w), 0, "ease", LeanTweenType.easeOutQuad);
			}
			Color guiColor = GUI.color;
			guiColor.a = 1f;
			GUI.color = guiColor;
		}
		else if (dialog == eDialogs.Crashed)
		{
			GUI.BeginGroup(GroupRect.rect);
			GUI.DrawTexture(DialogBoxFRect.rect, LevelFailedTexture);
			if (GUI.Button(LevelsMenuFRect.rect, string.Empty, LevelsButtonStyle))
			{
				AdmobMIRETRA_Interstitial._showInterstitial();
				Application.LoadLevel("MainMenu");
			}
			if (GUI.Button(NextLevelFRect.rect, string.Empty, RestartButtonStyle)) Application.LoadLevel(Application.loadedLevelName);
			GUI.EndGroup();
			if (firstStart)
			{
				firstStart = false;
				LeanTween.move(GroupRect, new Vector2(0 * w, 0 * h), 1f, "ease", LeanTweenType.easeOutBack, "onComplete", new Action<int>(AnimateStar), "onCompleteParam", 1);
			}
		}
		else if (dialog == eDialogs.TimeOver)
		{
			GUI.BeginGroup(GroupRect.rect);
			GUI.DrawTexture(DialogBoxFRect.rect, LevelFailedTexture);
			if (GUI.Button(LevelsMenuFRect.rect, string.Empty, LevelsButtonStyle))
			{
				AdmobMIRETRA_Interstitial._showInterstitial();
				Application.LoadLevel("MainMenu");
			}
			if (GUI.Button(NextLevelFRect.rect, string.Empty, RestartButtonStyle)) Application.LoadLevel(Application.loadedLevelName);
			GUI.EndGroup();
			if (firstStart)
			{
				firstStart = false;
				LeanTween.move(GroupRect, new Vector2(0 * w, 0 * h), 1f, "ease", LeanTweenType.easeOutBack, "onComplete", new Action<int>(AnimateStar), "onCompleteParam", 1);
			}
		}
		else if (dialog == eDialogs.Paused)
		{
			GUI.BeginGroup(GroupRect.rect);
			GUI.DrawTexture(DialogBoxPRect.rect, LevelPausedTexture);
			if (GUI.Button(LevelsMenuPRect.rect, string.Empty, LevelsButtonStyle))
			{
				AdmobMIRETRA_Interstitial._showInterstitial();
				Application.LoadLevel("MainMenu");
			}
			// This button, laid out with the NextLevelPRect rect, resumes play. It does the same
			// work as the resume branch of the Escape key in Update.
			if (GUI.Button(NextLevelPRect.rect, string.Empty, ResumeButtonStyle))
			{
				isPaused = false;
				CameraViewChanged = false;
				timeDuration += (Time.timeSinceLevelLoad - timer);
				firstStart = true;
			}
			// This button, laid out with the ResumePRect rect, restarts the level.
			if (GUI.Button(ResumePRect.rect, string.Empty, RestartButtonStyle)) Application.LoadLevel(Application.loadedLevelName);
			GUI.EndGroup();
			if (firstStart)
			{
				firstStart = false;
				LeanTween.move(GroupRect, new Vector2(0 * w, 0 * h), 1f, "ease", LeanTweenType.easeOutBack, "onComplete", new Action<int>(AnimateStar), "onCompleteParam", 1);
			}
		}
	}
	
	/// <summary>
	/// The camera cycles Normal → BirdView → Hud → Normal through relative rotations and
	/// translations. Hud → Normal undoes the two steps before it in reverse, so the camera comes
	/// back to the pose that Start gives it. The mirror camera is active only in Hud.
	/// </summary>
	public virtual void setCameraView()
	{
		if (cameraCurrentView == eCameraAngles.Normal)
		{
			CameraViewChanged = true;
			CameraButtonStyle.normal.background = BirdViewTex;
			transform.FindChild("Main Camera").transform.Rotate(new Vector3(-21.80141f, 0, 0));
			transform.FindChild("Main Camera").transform.Translate(new Vector3(0, 15, 10));
			transform.FindChild("Main Camera").transform.Rotate(new Vector3(90, 0, 0));
			cameraCurrentView = eCameraAngles.BirdView;
		}
		else if (cameraCurrentView == eCameraAngles.BirdView)
		{
			CameraButtonStyle.normal.background = HudViewTex;
			transform.FindChild("Main Camera").transform.Rotate(new Vector3(-80, 0, 0));
			transform.FindChild("Main Camera").transform.Translate(new Vector3(0, -15, 5.4f));
			cameraCurrentView = eCameraAngles.Hud;
			transform.FindChild("MirrorCamera").gameObject.SetActive(true);
		}
		else if (cameraCurrentView == eCameraAngles.Hud)
		{
			CameraButtonStyle.normal.background = NormalViewTex;
			transform.FindChild("Main Camera").transform.Translate(new Vector3(0, 15, -5.4f));
			transform.FindChild("Main Camera").transform.Rotate(new Vector3(-10, 0, 0));
			transform.FindChild("Main Camera").transform.Translate(new Vector3(0, -15, -10));
			transform.FindChild("Main Camera").transform.Rotate(new Vector3(21.80141f, 0, 0));
			cameraCurrentView = eCameraAngles.Normal;
			CameraViewChanged = false;
			transform.FindChild("MirrorCamera").gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Reveals one star per step. Each step scales and fades its star into that star's small rect
	/// and, when done, calls the next step. The chain stops at the first step whose score threshold
	/// (10, 30 or 50 seconds left) is not met. A score of 35 reveals two stars.
	/// </summary>
	public virtual void AnimateStar(int anim)
	{
		if (anim == 1 && score >= 10)
		{
			LeanTween.alpha(Star1ActiveRect, 1, animationTime, "ease", LeanTweenType.easeOutQuad);
			LeanTween.scale(Star1ActiveRect, new Vector2(Star1Rect.rect.width, Star1Rect.rect.height), animationTime, "ease", LeanTweenType.easeOutQuad);
			LeanTween.move(Star1ActiveRect, new Vector2(Star1Rect.rect.x - 1, Star1Rect.rect.y - 2.2f), animationTime, "ease", LeanTweenType.easeOutQuad, "onComplete", new Action<int>(AnimateStar), "onCompleteParam", 2);
		}
		else if (anim == 2 && score >= 30)
		{
			LeanTween.alpha(Star2ActiveRect, 1, animationTime, "ease", LeanTweenType.easeOutQuad);
			LeanTween.scale(Star2ActiveRect, new Vector2(Star2Rect.rect.width, Star2Rect.rect.height), animationTime, "ease", LeanTweenType.easeOutQuad);
			LeanTween.move(Star2ActiveRect, new Vector2(Star2Rect.rect.x - 1, Star2Rect.rect.y - 2.2f), animationTime, "ease", LeanTweenType.easeOutQuad, "onComplete", new Action<int>(AnimateStar), "onCompleteParam", 3);
		}
		else if (anim == 3 && score >= 50)
		{
			LeanTween.alpha(Star3ActiveRect, 1, animationTime, "ease", LeanTweenType.easeOutQuad);
			LeanTween.scale(Star3ActiveRect, new Vector2(Star3Rect.rect.width, Star3Rect.rect.height), animationTime, "ease", LeanTweenType.easeOutQuad);
			LeanTween.move(Star3ActiveRect, new Vector2(Star3Rect.rect.x - 1, Star3Rect.rect.y - 2.2f), animationTime, "ease", LeanTweenType.easeOutQuad);
		}
	}
	
	public virtual void showGUI()
	{
		// The on-screen pause button pauses like the Escape key does, but only Escape or the
		// dialog's resume button can unpause.
		if (GUI.Button(PausedRect.rect, string.Empty, PausedButtonStyle))
		{
			isPaused = true;
			AdmobMIRETRA_Interstitial._showInterstitial();
			Debug.Log("Pause Ads here");
			timer = startTime;
			transform.GetComponent<Rigidbody>().Sleep();
		}
		if (GUI.Button(CameraRect.rect, string.Empty, CameraButtonStyle)) setCameraView();
		// The clock freezes in any end or pause state because startTime stops advancing. Time
		// since load plus one is truncated, so 10.4 seconds becomes 11.
		if (!isCrashed && !levelCompleted && !isPaused) startTime = (int)(Time.timeSinceLevelLoad + 1);
		// Once startTime reaches timeDuration the level is over. The interstitial is requested
		// once, guarded by the flag it shares with the crash path.
		if (startTime < timeDuration) Timee.text = "00:" + Etimer; 
		else
		{
			timeOver = true;
			if (isDeathAds)
			{
				AdmobMIRETRA_Interstitial._showInterstitial();
				isDeathAds = false;
			}
		}
		// Each failure or pause dialog is drawn only when none of the states ahead of it are set,
		// and the rigidbody is put to sleep on every pass while the dialog is up.
		if (timeOver && !isCrashed && !levelCompleted)
		{
			transform.GetComponent<Rigidbody>().Sleep();
			ShowDialog(eDialogs.TimeOver);
		}
		if (isCrashed && !timeOver && !levelCompleted)
		{
			transform.GetComponent<Rigidbody>().Sleep();
			ShowDialog(eDialogs.Crashed);
		}
		if (isPaused && !timeOver && !levelCompleted && !isCrashed)
		{
			transform.GetComponent<Rigidbody>().Sleep();
			ShowDialog(eDialogs.Paused);
		}
		// Completion wins over a crash, time over or pause at the same moment. This block runs on every
		// OnGUI call, so the score is saved and the next level is unlocked repeatedly while the
		// dialog is showing.
		if ((levelCompleted && !isCrashed && !timeOver) || (levelCompleted && isCrashed) || (levelCompleted && timeOver))
		{
			transform.GetComponent<Rigidbody>().Sleep();
			// The score is the whole seconds left: 60 − 22 gives 38, which earns two stars.
			score = (int)(timeDuration - startTime);
			PlayerPrefs.SetInt(Application.loadedLevelName, score);
			// Unlocks the next level by build index under the key "LockedLevel" followed by that
			// index.
			PlayerPrefs.SetInt("LockedLevel" + (Application.loadedLevel + 1), 1);
			PlayerPrefs.Save();
			ShowDialog(eDialogs.Success);
		}
		UpdateSettings();
		// The driving controls are drawn only while none of the four state flags is set.
		if (!levelCompleted && !isCrashed && !timeOver && !isPaused)
		{
			if (ForwardButtonPressed) GUI.DrawTexture(btnForwardRect, ForwardButtonActiveText); else GUI.DrawTexture(btnForwardRect, ForwardButtonNormalText);
			if (BrakeButtonPressed)
			{
				BrakeIndicators.SetActive(true);
				GUI.DrawTexture(btnBrakeRect, BrakeButtonActiveText);
			}
			else
			{
				BrakeIndicators.SetActive(false);
				GUI.DrawTexture(btnBrakeRect, BrakeButtonNormalText);
			}
			// CurrentGear is set to 0 in both toggle states; only the texture drawn differs.
			if (isParkingGear)
			{
				CurrentGear = 0;
				GUI.DrawTexture(tglbtnParkingRect, ParkingToggleBtn);
			}
			else
			{
				CurrentGear = 0;
				GUI.DrawTexture(tglbtnParkingRect, ReverseToggleBtn);
			}
			// Rotates the GUI matrix around pivot by rotAngle, so the steering texture drawn next
			// turns with the virtual wheel.
			GUIUtility.RotateAroundPivot(rotAngle, pivot);
			Matrix4x4 guiMatrix = GUI.matrix;
			GUI.DrawTexture(rect, steeringTexture);
			GUI.matrix = guiMatrix;
		}
	}
	
	public virtual TouchTracker BeginTracking(Touch touch)
	{
		// Registers the tracker both in the list and under its fingerId, which is how Update finds
		// it on later frames.
		TouchTracker tracker = new TouchTracker(touch, transform);
		trackers.Add(tracker);
		trackerLookup[touch.fingerId] = tracker;
		Debug.LogError("BeginTrack");
		return tracker;
	}
	
	public virtual void EndTracking(TouchTracker tracker)
	{
		tracker.End();
		trackers.Remove(tracker);
		// The entry is set to null rather than removed; Hashtable treats both the same on lookup.
		trackerLookup[tracker.fingerId] = null;
	}
	
	public virtual int GetFontSize(int Ratio)
	{
		// Integer division of the shorter screen side. On a 1280×720 screen a ratio of 20 gives
		// 36.
		return Mathf.Min(Screen.width, Screen.height) / Ratio;
	}
	
	public virtual void Main()
	{
	}
}
