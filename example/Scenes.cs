// The host's scenes: the build list and each scene's objects, built in code with what its scripts
// find by name or read from the fields that the scene sets.
using UnityEngine;

/// <summary>
/// Turns a build-list name into freshly created objects. Engine.Load calls Build through
/// Engine.BuildScene after clearing the old scene, so each builder starts from an empty object
/// list.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// There are 28 slots: 0 is the main menu, 1 to 24 are the levels, and 25 to 27 are the other
	/// menus.
	/// </summary>
	public static readonly string[] BuildList = new string[28];

	static Scenes()
	{
		BuildList[0] = "MainMenu";
		// For example, index 7 holds "Level7".
		for (int level = 1; level <= 24; level++) BuildList[level] = "Level" + level;
		BuildList[25] = "LevelsMenu";
		BuildList[26] = "DemoMenu";
		BuildList[27] = "LevelSelection";
	}

	public static void Build(string scene)
	{
		// Every name not matched above is treated as a level, with "Level" cut off: "Level12"
		// gives "12", which is only used as the level number text.
		if (scene == "MainMenu") MainMenu();
		else if (scene == "LevelsMenu") LevelsMenu();
		else if (scene == "DemoMenu") DemoMenu();
		else if (scene == "LevelSelection") new GameObject("LevelSelection").AddComponent<LevelSelection>();
		else Level(scene.Substring("Level".Length));
	}

	/// <summary>A blank placeholder for art that the scene sets.</summary>
	private static Texture2D Placeholder(string name)
	{
		// The texture has only a name and no pixels, so the screen command shows it by that name.
		return new Texture2D { name = name };
	}

	private static GameObject Create(string name, Vector3 position, Transform parent = null)
	{
		GameObject created = new GameObject(name);
		created.transform.position = position;
		created.transform.parent = parent;
		return created;
	}

	private static void MainMenu()
	{
		GameObject target = Create("Target", Vector3.zero);
		GameObject camera = Create("Main Camera", new Vector3(0, 3, -10));
		camera.AddComponent<Camera>();
		camera.AddComponent<NewMenuMn>().target = target.transform;
		GameObject logo = Create("Logo", new Vector3(0, 2, 0));
		logo.AddComponent<Renderer>();
		LevelAnimation animation = logo.AddComponent<LevelAnimation>();
		animation.FPS = 4;
		animation.Loop = true;
		// The animation has three frames at 4 per second and loops.
		animation.frames = new Texture[] { Placeholder("logo1"), Placeholder("logo2"), Placeholder("logo3") };
	}

	private static WheelCollider Wheel(string name, Transform car, Vector3 offset)
	{
		// Each wheel sits at the car's position plus the offset and is a child of the car. Offsets
		// of ±0.8 in x and ±1.3 in z put the four wheels at the four corners.
		return Create(name, car.position + offset, car).AddComponent<WheelCollider>();
	}

	private static void Level(string number)
	{
		GameObject car = Create("Car", new Vector3(0, 0.5f, 0));
		car.AddComponent<Rigidbody>();
		car.AddComponent<AudioSource>();
		Car_Script script = car.AddComponent<Car_Script>();
		// There are six gear ratios, from 4.31 for the lowest gear down to 0.93.
		script.GearRatio = new[] { 4.31f, 2.71f, 1.88f, 1.41f, 1.13f, 0.93f };
		script.FrontLeftWheel = Wheel("FrontLeftWheel", car.transform, new Vector3(-0.8f, -0.3f, 1.3f));
		script.FrontRightWheel = Wheel("FrontRightWheel", car.transform, new Vector3(0.8f, -0.3f, 1.3f));
		script.BackLeftWheel = Wheel("BackLeftWheel", car.transform, new Vector3(-0.8f, -0.3f, -1.3f));
		script.BackRightWheel = Wheel("BackRightWheel", car.transform, new Vector3(0.8f, -0.3f, -1.3f));
		script.CarAccelerationClip = new AudioClip { name = "CarAcceleration" };
		script.Star = Placeholder("Star");
		script.StarActive = Placeholder("StarActive");
		script.DialogTexture = Placeholder("DialogTexture");
		script.Chances = Create("Chances", Vector3.zero).AddComponent<GUITexture>();
		// Resources.Load here gives null unless a file named three with a known extension sits in
		// Resources beside the program.
		script.Chances.texture = (Texture)Resources.Load("three");
		script.TimeTexture = Create("TimeTexture", Vector3.zero).AddComponent<GUITexture>();
		script.Timee = Create("Timee", Vector3.zero).AddComponent<GUIText>();
		script.level = Create("level", Vector3.zero).AddComponent<GUITexture>();
		script.level.texture = Placeholder("level");
		script.level_No = Create("level_No", Vector3.zero).AddComponent<GUIText>();
		// The text is the number string passed in from Build, such as "12".
		script.level_No.text = number;
		Create("Main Camera", Vector3.zero, car.transform).AddComponent<Camera>();
		GameObject mirror = Create("MirrorCamera", new Vector3(0, 1.6f, 0.4f), car.transform);
		// A 180-degree turn about y makes the mirror camera look backward from the car.
		mirror.transform.rotation = Quaternion.Euler(0, 180, 0);
		mirror.AddComponent<Camera>();
		// The plane is created without a parent, so it does not move with the car.
		mirror.AddComponent<ObliqueNear>().plane = Create("MirrorPlane", new Vector3(0, 1.2f, 0)).transform;
		// These objects carry no components; they exist only for their names and positions.
		Create("BackLights", new Vector3(0, 0.8f, -2), car.transform);
		Create("StartEngineAudioSource", Vector3.zero).AddComponent<AudioSource>();
		Create("RedBlock", new Vector3(3, 0.5f, 6));
		Create("win", new Vector3(0, 0.5f, 20));
	}

	private static void LevelsMenu()
	{
		GUITexture background = Create("Background", Vector3.zero).AddComponent<GUITexture>();
		background.texture = Placeholder("Background");
		// The menu script receives the background texture created just above.
		Create("LevelsMenu", Vector3.zero).AddComponent<LevelsMenuScript>().gui_Texture = background;
		Create("ProgressBar", Vector3.zero).AddComponent<Renderer>();
	}

	private static void DemoMenu()
	{
		// The demo car has no Car_Script; its wheels are handed to Menu_main instead.
		GameObject car = Create("Car", new Vector3(0, 0.5f, 0));
		Menu_main menu = Create("Menu", Vector3.zero).AddComponent<Menu_main>();
		menu.FrontLeftWheel = Wheel("FrontLeftWheel", car.transform, new Vector3(-0.8f, -0.3f, 1.3f));
		menu.FrontRightWheel = Wheel("FrontRightWheel", car.transform, new Vector3(0.8f, -0.3f, 1.3f));
		menu.BackLeftWheel = Wheel("BackLeftWheel", car.transform, new Vector3(-0.8f, -0.3f, -1.3f));
		menu.BackRightWheel = Wheel("BackRightWheel", car.transform, new Vector3(0.8f, -0.3f, -1.3f));
		menu.AboutTexture = Placeholder("About");
		GameObject play = Create("PlayItem", new Vector3(-2, 1, 3));
		play.AddComponent<Renderer>();
		play.AddComponent<MenuControl>();
		GameObject quit = Create("QuitItem", new Vector3(2, 1, 3));
		quit.AddComponent<Renderer>();
		// QuitItem differs from PlayItem only in isQuit.
		quit.AddComponent<MenuControl>().isQuit = true;
		GameObject camera = Create("Main Camera", new Vector3(0, 3, -8));
		camera.AddComponent<Camera>();
		camera.AddComponent<SmoothLookAt>().target = car.transform;
		// The follower tracks the demo car's transform.
		Create("Follower", Vector3.zero).AddComponent<FollowTransform>().targetTransform = car.transform;
	}
}
