/*
 * Checks the menu scenes through scripted clicks, keys, touches, mouse events and axes. Covered
 * are MainMenu's store links, sound toggle, quit dialog and orbiting camera; LevelsMenu's pages,
 * locks, stars and loading screen; LevelSelection's grid; DemoMenu's car, camera and buttons;
 * hover-tinted menu items; and the logo flip book. Where a test needs saved progress, it either
 * wins levels first or writes PlayerPrefs after Commands.Start and before the first frame, so the
 * menu reads those values when it first draws.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MainMenuButtonsSoundAndQuitDialog()
	{
		// The clicks at (1000, 650) and (600, 650) each log an OpenURL line to a store page, and
		// both lines are expected in the output.
		string output = Session.Play("MainMenu", "frames", "click 1000 650", "frames", "click 600 650", "frames");
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=", output);
		Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=", output);

		NewMenuMn menu = Session.Get<NewMenuMn>("Main Camera");
		// Right after these clicks the sound icon shows music_off and audio is paused. Each click
		// at (1200, 40) flips icon and pause together and saves the new state under the sound key,
		// 1 for on and 0 for off.
		Assert.Equal("music_off", menu.soundStyle.normal.background.name);
		Assert.True(AudioListener.pause);
		Session.Type("click 1200 40", "frames");
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.Equal("music_on", menu.soundStyle.normal.background.name);
		Assert.False(AudioListener.pause);
		Session.Type("click 1200 40", "frames");
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		Assert.Equal("music_off", menu.soundStyle.normal.background.name);
		Assert.True(AudioListener.pause);

		Session.Type("key Escape", "frames");
		Assert.Single(Session.Drawn("DO you want to Quit? "));
		// (800, 400) answers no: the dialog is gone two frames later and no quit is requested.
		// (450, 400) answers yes.
		Session.Type("click 800 400", "frames", "frames");
		Assert.Empty(Session.Drawn("DO you want to Quit? "));
		Assert.False(Engine.QuitRequested);
		Session.Type("key Escape", "frames", "click 450 400", "frames");
		Assert.True(Engine.QuitRequested);

		// (100, 650) opens LevelsMenu and hides the banner ad.
		output = Session.Play("MainMenu", "frames", "click 100 650", "frames");
		Assert.Equal("LevelsMenu", Application.loadedLevelName);
		Assert.Contains("Ad: banner hidden", output);
	}

	[Fact]
	public void MainMenuCameraOrbitsAndASwipeSetsTheWay()
	{
		Session.Play("MainMenu", "frames 10");
		Transform camera = GameObject.Find("Main Camera").transform;
		float Turned() { return (float)(Math.Atan2(camera.position.x, -camera.position.z) * 180 / Math.PI); }
		// The camera circles the origin at radius 10, turning 0.2 degrees a frame and measured
		// from the negative z axis: 2 degrees after 10 frames.
		Assert.Equal(2, Turned(), 2);
		Assert.Equal(10, Math.Sqrt(camera.position.x * camera.position.x + camera.position.z * camera.position.z), 3);
		// The frame a finger goes down still turns; then the camera holds until it lifts.
		Session.Type("touch 1 began 400 300", "frames 5");
		Assert.Equal(2.2, Turned(), 2);
		// A swipe 500 to the right reverses the turn. Of the 10 frames, the lift frame still holds
		// and the 9 after it turn, taking 2.2 to 2.2 - 9 * 0.2 = 0.4.
		Session.Type("touch 1 ended 900 300", "frames 10");
		Assert.Equal(0.4, Turned(), 2);
		// The down frame still turns the old way, to 0.2. The left swipe then reverses again, the
		// lift frame holds, and the four frames after it add 0.8, ending at 1.
		Session.Type("touch 1 began 900 300", "frames", "touch 1 ended 300 300", "frames 5");
		Assert.Equal(1, Turned(), 2);
	}

	[Fact]
	public void LevelsMenuPagesLocksStarsAndLoading()
	{
		string[] Labels() { return GUI.Drawn.Where(c => c.kind == "label").Select(c => c.content).ToArray(); }
		Commands.Start("LevelsMenu");
		// Saved before the first frame so the page reads them: levels 2 and 14 are unlocked, and
		// level 2's score of 25 falls in the two-star band of 20 to 39.
		PlayerPrefs.SetInt("LockedLevel2", 1);
		PlayerPrefs.SetInt("Level2", 25);
		PlayerPrefs.SetInt("LockedLevel14", 1);
		Session.Type("frames");
		// A page holds twelve levels: the first shows labels for its two open ones and ten locks,
		// and level 14 falls on the second page.
		Assert.Equal(new[] { "1", "2" }, Labels());
		Assert.Equal(10, Session.Drawn("locked").Length);
		Assert.Equal(3, Session.Drawn("on-stars").Length);

		Session.Type("click 760 190", "frames");
		Assert.Equal("LevelsMenu", Application.loadedLevelName);
		// (1160, 610) pages forward and the first Escape pages back. The second Escape returns to
		// MainMenu, showing both the banner and an interstitial ad.
		Session.Type("click 1160 610", "frames");
		Assert.Equal(new[] { "14" }, Labels());
		Session.Type("key Escape", "frames");
		Assert.Equal(new[] { "1", "2" }, Labels());
		string output = Session.Type("key Escape", "frames");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Contains("Ad: banner shown", output);
		Assert.Contains("Ad: interstitial shown", output);

		// The (100, 30) button also returns to MainMenu with an interstitial.
		output = Session.Play("LevelsMenu", "frames", "click 100 30", "frames");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Contains("Ad: interstitial shown", output);
	}

	[Fact]
	public void ALevelClickShowsTheLoadingScreenThenLoadsTheLevel()
	{
		// Level 1's button shows the loading screen first. The bar's _Progress reads 0.25 two
		// frames after the click and 0.5 a frame later, and Level1 loads two frames after that.
		Session.Play("LevelsMenu", "frames", "click 260 190", "frames 2");
		Material progressBar = Session.Get<Renderer>("ProgressBar").material;
		Assert.Equal("LevelsMenu", Application.loadedLevelName);
		Assert.Single(Session.Drawn("loading"));
		Assert.EndsWith("_Progress 0.25", progressBar.ToString());
		Session.Type("frames");
		Assert.EndsWith("_Progress 0.5", progressBar.ToString());
		Session.Type("frames 2");
		Assert.Equal("Level1", Application.loadedLevelName);
	}

	[Fact]
	public void LevelSelectionOpensTheLevelsWonAndLoadsByIndex()
	{
		// Winning Level1 and Level2 leaves three unlocked buttons in a grid of twenty. (410, 130)
		// is the third and loads Level3, while (530, 130), one column on, is locked and loads
		// nothing.
		Session.Play("Level1", "frames", "collide Car win", "frames", "load Level2", "frames", "collide Car win", "frames", "load LevelSelection", "frames");
		string[] grid = GUI.Drawn.Where(c => c.kind == "button").Select(c => c.content).ToArray();
		Assert.Equal(new[] { "unlocked", "unlocked", "unlocked" }.Concat(Enumerable.Repeat("locked", 17)), grid);
		Session.Type("click 530 130", "frames");
		Assert.Equal("LevelSelection", Application.loadedLevelName);
		Session.Type("click 410 130", "frames");
		Assert.Equal("Level3", Application.loadedLevelName);
	}

	[Fact]
	public void LevelsMenuStarsFollowTheScoreThresholds()
	{
		// Bands: below 0 there are no stars at all, lit or unlit; 0 to 19 gives one, 20 to 39 two,
		// and 40 up three. Unlit stars make up the count to three whenever any are lit. These
		// thresholds differ from the in-level ones of 10, 30 and 50.
		foreach (var (score, stars) in new[] { (-1, 0), (0, 1), (19, 1), (20, 2), (39, 2), (40, 3) })
		{
			Commands.Start("LevelsMenu");
			PlayerPrefs.SetInt("Level1", score);
			Session.Type("frames");
			Assert.Equal(stars, Session.Drawn("on-stars").Length);
			Assert.Equal(stars == 0 ? 0 : 3 - stars, Session.Drawn("off-stars").Length);
		}
	}

	[Fact]
	public void DemoMenuCarCameraAndButtons()
	{
		Session.Play("DemoMenu", "frames");
		WheelCollider wheel = Session.Get<WheelCollider>("FrontLeftWheel");
		// The demo car starts with torque -2 and steer 15. Moved to z -1, it flips to +2 and
		// brakes with 1000, which clears within 100 frames. Moved to z 1, it flips back to -2 with
		// steer -15, and Follower copies its position.
		Assert.Equal(-2, wheel.motorTorque);
		Assert.Equal(15, wheel.steerAngle);
		Session.Type("move Car 0 0.5 -1", "frames 2");
		Assert.Equal(2, wheel.motorTorque);
		Assert.Equal(1000, wheel.brakeTorque);
		Session.Type("frames 100");
		Assert.Equal(0, wheel.brakeTorque);
		Session.Type("move Car 0 0.5 1", "frames 2");
		Assert.Equal(-2, wheel.motorTorque);
		Assert.Equal(-15, wheel.steerAngle);
		Assert.Equal(new Vector3(0, 0.5f, 1).ToString(), GameObject.Find("Follower").transform.position.ToString());

		Transform camera = GameObject.Find("Main Camera").transform;
		Vector3 toCar = (GameObject.Find("Car").transform.position - camera.position).normalized;
		Session.Type("frames 60");
		// Within 60 frames the camera faces the car, its forward within about 2.6 degrees (acos
		// 0.999) of the direction taken before.
		Assert.True(Vector3.Dot(camera.forward, toCar) > 0.999f);
		Session.Type("axis Sideways 1", "axis Mouse ScrollWheel 1", "frames 100");
		Assert.True(camera.position.x > 0.3f);
		// Scrolling moves the field of view, which settles at 10 for +1 and at 60 for -10 within
		// 100 frames.
		Assert.Equal(10, camera.GetComponent<Camera>().fieldOfView, 1);
		Session.Type("axis Mouse ScrollWheel -10", "frames 100");
		Assert.Equal(60, camera.GetComponent<Camera>().fieldOfView, 1);

		// (1000, 220) opens About and (80, 685) closes it two frames on. (1000, 600) loads level
		// index 11, and (1000, 540) quits.
		Session.Type("click 1000 220", "frames");
		Assert.Single(Session.Drawn("About"));
		Session.Type("click 80 685", "frames", "frames");
		Assert.Empty(Session.Drawn("About"));
		Session.Type("click 1000 600", "frames");
		Assert.Equal(11, Application.loadedLevel);
		Session.Play("DemoMenu", "frames", "click 1000 540", "frames");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void MenuItemsTintAndLoadOrQuit()
	{
		// Hovering PlayItem tints its material red and leaving restores white. A press on QuitItem
		// quits, and one on PlayItem loads level index 1.
		Session.Play("DemoMenu", "frames", "mouse PlayItem enter");
		Assert.Equal(Color.red.ToString(), Session.Get<Renderer>("PlayItem").material.color.ToString());
		Session.Type("mouse PlayItem exit");
		Assert.Equal(Color.white.ToString(), Session.Get<Renderer>("PlayItem").material.color.ToString());
		Session.Type("mouse QuitItem down", "frames");
		Assert.True(Engine.QuitRequested);
		Session.Play("DemoMenu", "frames", "mouse PlayItem down", "frames");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void FlipBookShowsFramesInTurnAndLoopsOnlyWhenSet()
	{
		foreach (bool loop in new[] { true, false })
		{
			Commands.Start("MainMenu");
			LevelAnimation animation = Session.Get<LevelAnimation>("Logo");
			animation.Loop = loop;
			Material material = Session.Get<Renderer>("Logo").material;
			string shown = "";
			for (int frame = 0; frame < 70; frame++)
			{
				Session.Type("frames");
				// Records a texture name only when it differs from the last one recorded, so shown
				// lists each change of frame once.
				if (material.mainTexture && !shown.EndsWith(material.mainTexture.name)) shown += " " + material.mainTexture.name;
			}
			// Over 70 frames a looping book goes from logo1 to logo3 and wraps round to logo2
			// again, while a non-looping one stops on logo3.
			Assert.Equal(loop ? " logo1 logo2 logo3 logo1 logo2" : " logo1 logo2 logo3", shown);
		}
	}
}
