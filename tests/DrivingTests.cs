/*
 * Plays the driving levels through scripted input and checks the car's behaviour from outside:
 * steering from a dragged touch; accelerator, gear toggle and brake on the wheel colliders; gear
 * changes driven by wheel rpm; the level clock; score and stars on a win; crash chances; the pause
 * dialog; and the camera views. Each test opens a level with Session.Play, which returns the
 * logged output, and most then feed more frames, touches, clicks, keys, collisions or rpm values
 * with Session.Type. Results are read from scene objects, the car script's fields, PlayerPrefs and
 * what Session.Drawn reports as drawn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DrivingTests
{
	// Screen points (bottom left, y up) on the driving controls of a 1280 x 720 screen.
	const string WheelTop = "185.6 320", WheelRight = "335.6 171.2", Accelerator = "1190 100", Brake = "1020 80", GearToggle = "1190 420";
	// GUI points (top left, y down) of the buttons once a dialog has slid in.
	const string PauseButton = "click 50 60", CameraButton = "click 1200 60";

	/// <summary>
	/// Looked up anew on every call rather than cached, so it reads the "Car" object of whichever
	/// session is playing, including after a later Session.Play.
	/// </summary>
	static Car_Script Car() { return Session.Get<Car_Script>("Car"); }

	[Fact]
	public void SteeringPedalsGearAndBrake()
	{
		// WheelTop and WheelRight lie straight above and straight right of the wheel centre
		// (185.6, 171.2). Dragging from one to the other is therefore a quarter turn clockwise,
		// expected as wheelAngle 90.
		Session.Play("Level1", "frames", "touch 1 began " + WheelTop, "frames");
		WheelCollider front = Session.Get<WheelCollider>("FrontLeftWheel");
		Assert.True(Car_Script.isSteering);
		Assert.Equal(0, Car().wheelAngle);
		Session.Type("touch 1 moved " + WheelRight, "frames", "frames");
		Assert.Equal(90, Car().wheelAngle, 1);
		// The front wheels steer 15 degrees per 125 of wheel angle: 90 gives 15 * 90 / 125 = 10.8.
		Assert.Equal(15 * 90 / 125f, front.steerAngle, 1);
		Assert.Equal(90, Session.Drawn("Steering").Single().turn, 1);
		// Twenty frames after the finger lifts, the wheel angle is back at 0 and the front wheel
		// is within 0.001 of straight.
		Session.Type("touch 1 ended " + WheelRight, "frames 20");
		Assert.False(Car_Script.isSteering);
		Assert.Equal(0, Car().wheelAngle);
		Assert.Equal(0, front.steerAngle, 3);

		Session.Type("touch 2 began " + Accelerator, "frames 2");
		Assert.True(Car().ForwardButtonPressed);
		// At the starting ratio 4.31, the accelerator puts 800 / 4.31 ≈ 185.61 on the front left
		// wheel and nothing on the back one.
		Assert.Equal(800 / 4.31f, front.motorTorque, 2);
		Assert.Equal(0, Session.Get<WheelCollider>("BackLeftWheel").motorTorque);
		// A tap on GearToggle takes the gear out of park into reverse: the reverse icon is drawn
		// and the same torque turns negative, about -185.61.
		Session.Type("touch 3 began " + GearToggle, "frames 3");
		Assert.False(Car().isParkingGear);
		Assert.Single(Session.Drawn("reverse"));
		Assert.Equal(-800 / 4.31f, front.motorTorque, 2);
		// Lifting both fingers drops the torque to 0 but leaves the gear out of park, so the
		// toggle acts on its tap rather than only while held.
		Session.Type("touch 2 ended " + Accelerator, "touch 3 ended " + GearToggle, "frames 3");
		Assert.False(Car().ForwardButtonPressed);
		Assert.Equal(0, front.motorTorque);
		Assert.False(Car().isParkingGear);

		Session.Type("touch 4 began " + Brake, "frames");
		Assert.True(Car().BrakeButtonPressed);
		// Braking loads all four wheels, and BackLights is found only while the brake is held.
		// Find skips inactive objects, so null afterwards means the lights were switched off.
		Assert.All(new[] { "FrontLeftWheel", "FrontRightWheel", "BackLeftWheel", "BackRightWheel" }, w => Assert.True(Session.Get<WheelCollider>(w).brakeTorque > 0));
		Assert.True(GameObject.Find("BackLights"));
		Session.Type("touch 4 ended " + Brake, "frames");
		Assert.False(Car().BrakeButtonPressed);
		Assert.Null(GameObject.Find("BackLights"));
	}

	[Theory]
	[InlineData(2000, 2000, 1.41f)] // above the maximum: the lowest gear under it
	[InlineData(5000, 5000, 4.31f)] // above, and no gear brings it under: kept
	[InlineData(100, 1000, 1.13f)]  // below the minimum: the highest gear over it
	[InlineData(100, 100, 4.31f)]   // below, and no gear over it: kept
	public void GearsShiftWithTheWheelsRpm(float backRpm, float frontRightRpm, float ratio)
	{
		// Both back wheels share one rpm and the front right gets its own. The chosen ratio shows
		// in the front left torque, for example 800 / 1.41 ≈ 567.4 in the first case.
		Session.Play("Level1", "frames", "rpm BackLeftWheel " + backRpm, "rpm BackRightWheel " + backRpm, "rpm FrontRightWheel " + frontRightRpm);
		// yAxis is set on the script directly, so the next frame drives the front wheel with the
		// full 800 / ratio.
		Car().yAxis = 1;
		Session.Type("frames");
		Assert.Equal(800 / ratio, Session.Get<WheelCollider>("FrontLeftWheel").motorTorque, 2);
	}

	[Fact]
	public void AStaleFingerEndsItsTracker()
	{
		Session.Play("Level1", "frames");
		// Finger 7 starts a steering tracker but never appears among the session's touches. The
		// next frame treats it as gone: steering stops, the tracker list empties and the lookup
		// slot for 7 is cleared.
		Car().BeginTracking(new Touch { fingerId = 7, position = new Vector2(100, 100) });
		Assert.True(Car_Script.isSteering);
		Session.Type("frames");
		Assert.False(Car_Script.isSteering);
		Assert.Empty(Car().trackers);
		Assert.Null(Car().trackerLookup[7]);
	}

	[Fact]
	public void TheClockCountsDownThenFails()
	{
		// Level13 counts down from 90 seconds and Level1 from 60. Two frames in, each shows one
		// second less, as 00:89 and 00:59.
		Session.Play("Level13", "frames 2");
		Assert.Equal("00:89", Session.Get<GUIText>("Timee").text);
		Session.Play("Level1", "frames 2");
		Assert.Equal("00:59", Session.Get<GUIText>("Timee").text);
		// The expected readings imply about 50 frames a second, since 2000 more frames take the
		// clock 40 seconds lower. The failed dialog, with the main button off, then appears within
		// the next 950 frames, near the end of the minute.
		Session.Type("frames 2000");
		Assert.Equal("00:19", Session.Get<GUIText>("Timee").text);
		Assert.Empty(Session.Drawn("failed-frame"));
		Session.Type("frames 950");
		Assert.Single(Session.Drawn("failed-frame"));
		Assert.Single(Session.Drawn("main-off"));
		// The click at (640, 318) on the failed dialog reloads Level1, and its clock starts again
		// at 00:59.
		Session.Type("frames 50", "click 640 318", "frames", "frames 2");
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.Equal("00:59", Session.Get<GUIText>("Timee").text);
	}

	[Fact]
	public void WinningSavesTheScoreUnlocksAndBringsInStars()
	{
		// Winning Level4 fifty frames in saves score 58 under the level's name and sets
		// LockedLevel5 to 1. The completed frame settles centred, 640 x 576 at (320, 72) on the
		// 1280 x 720 screen, with three stars at full width, 0.06 * 1280 = 76.8.
		string output = Session.Play("Level4", "frames 50", "collide Car win", "frames 150");
		Assert.Contains("level complt Ads here", output);
		Assert.Equal(58, PlayerPrefs.GetInt("Level4"));
		Assert.Equal(1, PlayerPrefs.GetInt("LockedLevel5"));
		Assert.Equal(new Rect(320, 72, 640, 576), Session.Drawn("completed-frame").Single().rect);
		Assert.Equal(3, Session.Drawn("StarActive").Count(s => s.rect.width == 0.06f * 1280));
		// The pause button leaves the completed dialog alone, and after a later Escape the saved
		// score is still 58.
		Session.Type(PauseButton, "frames 2");
		Assert.Single(Session.Drawn("completed-frame"));
		Session.Type("key Escape", "frames 100");
		Assert.Equal(58, PlayerPrefs.GetInt("Level4"));
		// Completed-dialog buttons sit at y 360 (next level), 465 (replay, with the level clock
		// reset to 0) and 575 (main menu).
		Session.Type("click 640 360", "frames");
		Assert.Equal("Level5", Application.loadedLevelName);
		Session.Play("Level4", "frames 50", PauseButton, "frames 60", "click 640 295", "frames 5", "collide Car win", "frames 150");
		Assert.Equal(3, Session.Drawn("StarActive").Count(s => s.rect.width == 0.06f * 1280));
		Session.Play("Level4", "frames", "collide Car win", "frames 60", "click 640 465", "frames");
		Assert.Equal("Level4", Application.loadedLevelName);
		Assert.Equal(0, Time.timeSinceLevelLoad);
		Session.Play("Level4", "frames", "collide Car win", "frames 60", "click 640 575", "frames");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Winning Level2 after 1750 frames lights only one star at full width.
		Session.Play("Level2", "frames 1750", "collide Car win", "frames 150");
		Assert.Equal(0.06f * 1280, Session.Drawn("StarActive").Single().rect.width);
	}

	[Theory]
	[InlineData(450, 3)] // score 50
	[InlineData(500, 2)] // score 49
	[InlineData(1450, 2)] // score 30
	[InlineData(1500, 1)] // score 29
	[InlineData(2450, 1)] // score 10
	[InlineData(2500, 0)] // score 9
	public void StarsComeInByTheScore(int framesBeforeTheWin, int stars)
	{
		// The pairs put the star thresholds at scores 50, 30 and 10: 50 and up gives three stars,
		// 30 to 49 two, 10 to 29 one, and lower none. Fifty more frames before the win cost one
		// point: 450 frames give 50, 1450 give 30 and 2450 give 10.
		Session.Play("Level1", "frames " + framesBeforeTheWin, "collide Car win", "frames 200");
		Assert.Equal(stars, Session.Drawn("StarActive").Count(s => s.rect.width == 0.06f * 1280));
	}

	[Fact]
	public void CrashingCostsAChanceAtMostEvery1_5Seconds()
	{
		// A second crash 70 frames after the first is ignored, so the chances stay at two. Five
		// frames later, 75 in all (the 1.5 seconds of the test's name), a crash counts again and
		// leaves one.
		Session.Play("Level1", "frames 100", "collide Car RedBlock", "frames 70", "collide Car RedBlock");
		Assert.Equal("two", Car().Chances.texture.name);
		Session.Type("frames 5", "collide Car RedBlock");
		Assert.Equal("one", Car().Chances.texture.name);
		// The third counted crash leaves zero chances and brings up the failed dialog within 60
		// frames.
		Session.Type("frames 75", "collide Car RedBlock", "frames 60");
		Assert.Equal("zero", Car().Chances.texture.name);
		Assert.Single(Session.Drawn("failed-frame"));
	}

	[Fact]
	public void PausingStopsTheClockUntilResumed()
	{
		// The clock counts whole seconds, so a resume may give it up to one second either way.
		Session.Play("Level1", "frames 125", PauseButton, "frames 250");
		Assert.Single(Session.Drawn("pause-frame"));
		// Paused 125 frames in, the clock still reads 00:57 after 250 more frames.
		Assert.Equal("00:57", Session.Get<GUIText>("Timee").text);
		Session.Type("click 640 295", "frames 5");
		Assert.Empty(Session.Drawn("pause-frame"));
		Assert.InRange(Car().Etimer, 56, 57);
		// Escape both opens and closes the pause dialog, and the clock again resumes within a
		// second of where it stopped.
		Session.Type("key Escape", "frames 250");
		Assert.Single(Session.Drawn("pause-frame"));
		int paused = Car().Etimer;
		Session.Type("key Escape", "frames 5");
		Assert.Empty(Session.Drawn("pause-frame"));
		Assert.InRange(Car().Etimer, paused - 1, paused);
		// Pause-dialog buttons: y 295 resumes, 400 restarts the level with its clock at 0, and 510
		// goes to the main menu.
		Session.Type(PauseButton, "frames 60", "click 640 400", "frames");
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.Equal(0, Time.timeSinceLevelLoad);
		Session.Type("frames", PauseButton, "frames 60", "click 640 510", "frames");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheCameraButtonCyclesTheViewsBackToTheStart()
	{
		Session.Play("Level1", "frames");
		// The camera that moves between views is the "Main Camera" child of the car.
		Transform camera = GameObject.Find("Car").transform.FindChild("Main Camera");
		string Pose() { return camera.position + " " + camera.rotation; }
		string start = Pose(), firstBirdView = null;
		for (int cycle = 0; cycle < 2; cycle++)
		{
			// Three presses go through the views whose icons are topview, steerview and backview.
			// Top view looks straight down; the steer view tilts slightly down with the mirror
			// camera active; the back view tilts further. The last press lands back on the
			// starting pose, so the second cycle must repeat the first exactly.
			foreach (var (icon, down, mirror) in new[] { ("topview", -1f, false), ("steerview", -0.17f, true), ("backview", -0.37f, false) })
			{
				Session.Type(CameraButton, "frames", "frames");
				Assert.Single(Session.Drawn(icon));
				Assert.Equal(down, camera.forward.y, 2);
				Assert.Equal(mirror, (bool)GameObject.Find("MirrorCamera"));
				if (icon == "topview") Assert.Equal(firstBirdView ??= Pose(), Pose());
			}
			Assert.Equal(start, Pose());
		}
	}

	[Fact]
	public void TheSteeringWheelStopsAtItsLimit()
	{
		// The touch starts 150 from the wheel centre, 22.5 degrees clockwise from straight up
		// (offset 57.4, 138.6), and each step moves it 45 degrees further clockwise.
		Session.Play("Level1", "frames", "touch 1 began 243 309.8", "frames");
		// Three turns clockwise round the wheel centre (185.6, 171.2), 150 away, in steps of 45 degrees.
		for (int step = 1; step <= 24; step++)
		{
			double angle = (22.5 + 45 * step) * System.Math.PI / 180;
			Session.Type(string.Format(System.Globalization.CultureInfo.InvariantCulture, "touch 1 moved {0} {1}", 185.6 + 150 * System.Math.Sin(angle), 171.2 + 150 * System.Math.Cos(angle)), "frames");
			Assert.InRange(Session.Get<WheelCollider>("FrontLeftWheel").steerAngle, -60, 60);
		}
		// The wheel angle stops at 500 however far the finger turns, which gives the 60-degree
		// steering limit as 15 * 500 / 125. The drawn wheel shows that angle less one full turn,
		// 140.
		Assert.Equal(500, Car().wheelAngle);
		Assert.Equal(15 * 500 / 125f, Session.Get<WheelCollider>("FrontLeftWheel").steerAngle);
		Assert.Equal(500 - 360, Session.Drawn("Steering").Single().turn, 1);
	}
}
