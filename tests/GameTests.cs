/*
 * Drives the game scene through a Launch harness and checks the results: its panels, audio, saved
 * settings, tunnel layout, steering, pickups, speed, score and saved bests. The harness takes text
 * commands such as button sends, waits, touches, releases and hits, and a test often moves the
 * player by hand before waiting a frame. Each test builds its own Launch inside a using block.
 * Relaunch starts the scene again while saved values carry over, as the settings test shows.
 * Static state that a test changes, such as Screen.width, is put back in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game scene's jobs, through the scene that the start builds.
public class GameTests
{
	static string Text(Launch g, string name) { return g.Get<Text>(name).text; }

	/// <summary>
	/// Enumerating a Transform yields its direct children, so only the first level is searched;
	/// First throws when no child carries ObsticleScript.
	/// </summary>
	static ObsticleScript Part(GameObject obstacle) { return obstacle.transform.Cast<Transform>().Select(t => t.GetComponent<ObsticleScript>()).First(p => p != null); }

	/// <summary>
	/// Only active tunnels count, sorted by z, so index 0 is the one nearest the start.
	/// </summary>
	static List<GameObject> Tunnels() { return Engine.objects.Where(o => o.GetComponent<Tunnel>() != null && o.activeInHierarchy).OrderBy(o => o.transform.position.z).ToList(); }

	[Fact]
	public void StartUpShowsTheMainMenuWithMusicSoundAndRightControllerAndFlashesTheShip()
	{
		using (Launch g = new Launch())
		{
			Assert.True(g.Obj("MainMenuPanel").activeSelf);
			Assert.False(g.Obj("ModeSelect").activeSelf);
			Assert.Equal(new[] { "ON", "ON", "Right" }, new[] { Text(g, "Musictext"), Text(g, "Soundtext"), Text(g, "JoyStick") });
			Assert.Equal("On", g.Get<UIStateToggleBtn>("MusicOnButton").state);
			Assert.True(g.Get<AudioSource>("MenuMusic").isPlaying);
			Assert.False(g.Player.gameObject.activeSelf);
			List<float> alpha = new List<float>();
			// Sixty samples at 0.02 each cover 1.2 seconds of scene time.
			for (int i = 0; i < 60; i++) { g.Do("wait 0.02"); alpha.Add(g.Spawn.flashingShip.color.a); }
			// The differences between neighbouring samples must include a fall and a rise, so the
			// alpha has to change direction at least once.
			Assert.Contains(alpha.Zip(alpha.Skip(1), (a, b) => b - a), d => d < 0);
			Assert.Contains(alpha.Zip(alpha.Skip(1), (a, b) => b - a), d => d > 0);
			// The 0.05 margin allows small overshoot around the 0 to 1 alpha range.
			Assert.All(alpha, a => Assert.InRange(a, -0.05f, 1.05f));
		}
	}

	[Fact]
	public void MenusShowAndHideTheirPanels()
	{
		using (Launch g = new Launch())
		{
			g.Do("GamePlay PlayClick");
			Assert.True(g.Obj("ModeSelect").activeSelf);
			Assert.False(g.Obj("MainMenuPanel").activeSelf);
			// The four sends run in order within one call, and each opens its own panel or canvas.
			g.Do("GamePlay Music_Click", "GamePlay Help_Click", "GamePlay UnlockShip_Click", "GamePlay FBClick");
			Assert.True(g.Obj("MusicMenuPanel").activeSelf && g.Obj("HelpPanel").activeSelf && g.Obj("UnlockShip").activeSelf);
			Assert.True(g.Get<Canvas>("FBShipCanvas").enabled);
			g.Do("GamePlay FBBack");
			Assert.False(g.Get<Canvas>("FBShipCanvas").enabled);
			g.Do("GamePlay MainMenu_Click");
			// Of the five panels, only the main menu may still be active after MainMenu_Click.
			Assert.Equal(new[] { "MainMenuPanel" }, new[] { "MainMenuPanel", "ModeSelect", "UnlockShip", "MusicMenuPanel", "HelpPanel" }.Where(n => g.Obj(n).activeSelf));
			// None of the sends above may have written "no receiver" to the output.
			Assert.DoesNotContain("no receiver", g.Output);
			g.Do("GamePlay MineMode");
			Assert.True(g.Get<Canvas>("ShareCanvas").enabled);
			g.Do("GamePlay BackShare");
			Assert.False(g.Get<Canvas>("ShareCanvas").enabled);
			Assert.Equal("Main Menu", g.Spawn.gamePlayMenu.CurrentPanel.name);
			Assert.True(g.Obj("MenuBackgroundLayerBright").activeSelf);
		}
	}

	[Fact]
	public void SettingsAreSavedAndRestoredAtTheNextLaunch()
	{
		using (Launch g = new Launch())
		{
			// Turns music and sound off and moves the controller to the left before the relaunch.
			g.Do("GamePlay MusicOnOff", "GamePlay SFXOnOff", "GamePlay LeftRightPressed");
			Assert.False(g.Get<AudioSource>("MenuMusic").isPlaying);
			g.Relaunch();
			Assert.Equal(new[] { "OFF", "OFF", "Left" }, new[] { Text(g, "Musictext"), Text(g, "Soundtext"), Text(g, "JoyStick") });
			Assert.Equal("Off", g.Get<UIStateToggleBtn>("SFXOnButton").state);
			Assert.Equal("Left", g.Get<SpriteText>("LeftRightText").Text);
			Assert.False(g.Get<AudioSource>("MenuMusic").isPlaying);
			g.Do("GamePlay SurvivalMode");
			// With sound off, starting a mode must not play the button sound.
			Assert.False(g.Get<AudioSource>("ButtonSFX").isPlaying);
		}
	}

	[Fact]
	public void ARunLaysThreeTunnelsCountsDownThenFlies()
	{
		using (Launch g = new Launch())
		{
			g.Do("GamePlay SurvivalMode", "wait 0.02");
			List<GameObject> tunnels = Tunnels();
			// The three tunnels sit 65 apart, starting at 0.
			Assert.Equal(new float[] { 0, 65, 130 }, tunnels.Select(t => t.transform.position.z));
			// Each tunnel has exactly two children that are either BlackShade clones or obstacles.
			Assert.All(tunnels, t => Assert.Equal(2, t.transform.Cast<Transform>().Count(c => c.name == "BlackShade(Clone)" || c.name.StartsWith("Obstacle"))));
			Assert.Equal("Ship0(Clone)", g.Player.currentShipModel.name);
			g.Do("wait 2.8");
			// After 2.8 seconds the countdown is still running, so the ship has not moved.
			Assert.Equal(0, g.Player.transform.position.z);
			Assert.True(g.Player.GetComponent<CountDown>().countDown);
			g.Do("wait 2");
			Assert.True(g.Player.transform.position.z > 1);
			// The cast binds before the division, so z = 25.7 gives 25 / 10 = 2 and the score must
			// be 1 or 2.
			Assert.InRange(SpawnManager.currScoreInt, (int)g.Player.transform.position.z / 10 - 1, (int)g.Player.transform.position.z / 10);
			Assert.True(g.Get<AudioSource>("GameMusic").isPlaying);
			Assert.False(g.Get<AudioSource>("MenuMusic").isPlaying);
		}
	}

	[Fact]
	public void TouchSteersTowardTheTouchAndReleaseDriftsBack()
	{
		int width = Screen.width;
		// Screen.width is static, so the old value is restored in the finally block below.
		Screen.width = 1080;
		try
		{
			using (Launch g = new Launch())
			{
				g.Fly();
				// On the right controller the joystick sits at x 85.
				Assert.Equal(85, g.Player.joyStickTransform.position.x);
				g.Do("touch 1100 210", "wait 1");
				// A touch at x 1100 on the 1080-wide screen steers the ship to x 6, and it banks.
				Assert.Equal(6, g.Player.transform.position.x);
				Assert.True(g.Player.transform.eulerAngles.z > 0);
				g.Do("touch 1100 600", "wait 0.5");
				// Moving the touch to y 600 leaves x at 6.
				Assert.Equal(6, g.Player.transform.position.x);
				g.Do("release", "wait 1");
				// After release the ship drifts back to within 0.6 of the centre.
				Assert.InRange(g.Player.transform.position.x, -0.6f, 0.6f);
				g.Do("touch 180 210", "wait 1");
				// With the right controller, a touch at x 180 does not steer the ship away from
				// the centre.
				Assert.InRange(g.Player.transform.position.x, -0.6f, 0.6f);
			}
		}
		finally { Screen.width = width; }
	}

	[Fact]
	public void LeftControllerAndTallScreenMirrorAndWidenTheJoystick()
	{
		// The start's 1280x720 screen is 16:9, the taller class.
		using (Launch g = new Launch())
		{
			g.Do("GamePlay LeftRightPressed");
			// The controller choice is saved, so the relaunch starts with the left controller.
			g.Relaunch();
			g.Fly();
			// The left controller mirrors the joystick to x -95, wider than the right-hand 85.
			Assert.Equal(-95, g.Player.joyStickTransform.position.x);
			Assert.Equal(-95, g.Get<TutorialAnm>("TutorialHint").initialPosX);
			g.Do("touch 200 210", "wait 1");
			Assert.Equal(-6, g.Player.transform.position.x);
		}
	}

	[Fact]
	public void APassedTunnelGivesWayToANewOne()
	{
		using (Launch g = new Launch())
		{
			g.Fly();
			GameObject first = Tunnels()[0];
			GameObject obstacle = first.transform.Cast<Transform>().First(c => c.name.StartsWith("Obstacle")).gameObject;
			// Jumping to z 90 puts the player past the start of the second tunnel at 65.
			g.Player.transform.position = new Vector3(0, 0, 90);
			g.Do("wait 0.1");
			// Comparing with null is how the test detects that the first tunnel and its obstacle
			// are gone.
			Assert.True(first == null && obstacle == null);
			// The replacement tunnel goes at 195, which is 130 + 65.
			Assert.Equal(new float[] { 65, 130, 195 }, Tunnels().Select(t => t.transform.position.z));
			Assert.DoesNotContain(Engine.objects, o => o.name == "SlowDown(Clone)");
			g.Player.transform.position = new Vector3(0, 0, 6100);
			g.Do("wait 4");
			// The SlowDown clone is absent at z 90 but present 4 seconds after a jump to z 6100.
			Assert.Contains(Engine.objects, o => o.name == "SlowDown(Clone)");
		}
	}

	[Fact]
	public void ObstaclePartsSlideAndTurnNearThePlayerAndStopAtTheirEnd()
	{
		using (Launch g = new Launch())
		{
			g.Fly();
			// There are two copies of Obstacle2, one near the player at z 20 and one far away at
			// 500.
			GameObject near = (GameObject)Object.Instantiate(g.Obj("Obstacle2"), new Vector3(0, 0, 20), Quaternion.identity);
			GameObject far = (GameObject)Object.Instantiate(g.Obj("Obstacle2"), new Vector3(0, 0, 500), Quaternion.identity);
			g.Do("wait 0.8");
			ObsticleScript part = Part(near);
			Assert.Equal(0, part.transform.position.y);
			g.Do("wait 2");
			// The near part slides from y 0 to -4, then stops and turns; the far part never moves.
			Assert.Equal(-4, part.transform.position.y);
			Assert.True(part.DisableMovement);
			Assert.True(part.transform.eulerAngles.z > 0);
			Assert.Equal(0, Part(far).transform.position.y);
		}
	}

	[Fact]
	public void APickupSlowsTheShipToItsFloorForSixSecondsThenSpeedRecovers()
	{
		using (Launch g = new Launch())
		{
			g.Fly();
			Object.Instantiate(g.Spawn.power2, new Vector3(0, 0, 20), Quaternion.identity);
			g.Player.speed = 3000;
			// Hitting the pickup halves the game music volume at once.
			g.Do("hit 14");
			Assert.Equal(0.5f, g.Player.GetComponent<CountDown>().GameMusic.volume);
			g.Do("wait 0.1");
			// Within 0.1 seconds the speed of 3000 has halved to 1500.
			Assert.Equal(1500, g.Player.speed);
			g.Do("hit 14", "wait 5.8");
			Assert.Equal(1500, g.Player.speed);
			// A second hit keeps the speed floor and leaves initialSpeed at 3000 rather than 1500.
			Assert.Equal(3000, g.Player.initialSpeed);
			g.Do("wait 0.3");
			// About six seconds after the first hit, the slowdown ends.
			Assert.False(g.Player.slowDown);
			g.Do("wait 1");
			// Within a second the speed is back near 3000 and the volume returns to 1.
			Assert.InRange(g.Player.speed, 2500, 3100);
			Assert.Equal(1, g.Player.GetComponent<CountDown>().GameMusic.volume);
		}
	}

	[Fact]
	public void ACrashEndsTheRunSavesTheBestAndBacksTheCameraAway()
	{
		using (Launch g = new Launch())
		{
			g.Fly();
			g.Crash(257);
			Assert.True(g.Obj("GameOverPanel").activeSelf);
			Assert.False(g.Obj("GamePlayPanel").activeSelf);
			Assert.Equal(new[] { "257", "257" }, new[] { Text(g, "CurrentScore"), Text(g, "HighScore") });
			// The best is also written to the survivalHigh key.
			Assert.Equal(257, ES2.Load<int>("survivalHigh"));
			Assert.NotNull(GameObject.Find("CrashParticle(Clone)"));
			float z = g.Obj("Main Camera").transform.position.z;
			g.Do("wait 1.9");
			Assert.False(g.Get<AudioSource>("MenuMusic").isPlaying);
			// Within 1.9 seconds the camera backs away by more than 1 unit, and the menu music
			// starts between 1.9 and 2.1 seconds.
			Assert.True(g.Obj("Main Camera").transform.position.z < z - 1);
			g.Do("wait 0.2");
			Assert.True(g.Get<AudioSource>("MenuMusic").isPlaying);
			g.Fly("ProMode");
			g.Crash(100);
			// ProMode keeps its own best, so 100 is also its high score.
			Assert.Equal(new[] { "100", "100" }, new[] { Text(g, "CurrentScore"), Text(g, "HighScore") });
			g.Fly();
			g.Crash(100);
			// Back in survival mode, 100 does not beat the saved 257.
			Assert.Equal(new[] { "100", "257" }, new[] { Text(g, "CurrentScore"), Text(g, "HighScore") });
		}
	}

	[Fact]
	public void PauseStopsTimeAndResumeGoesOnAndStopGameReturnsToTheMainMenu()
	{
		using (Launch g = new Launch())
		{
			g.Fly();
			// BackPressed while paused keeps the Pause Menu open.
			g.Do("GamePlay Pause", "GamePlay BackPressed");
			Assert.Equal("Pause Menu", g.Spawn.gamePlayMenu.CurrentPanel.name);
			float z = g.Player.transform.position.z;
			g.Do("wait 1");
			// The z position does not change over a paused second.
			Assert.Equal(z, g.Player.transform.position.z);
			Assert.True(g.Get<AudioSource>("MenuMusic").isPlaying && !g.Get<AudioSource>("GameMusic").isPlaying);
			g.Do("GamePlay Resume", "wait 0.5");
			Assert.True(g.Player.transform.position.z > z);
			Assert.True(!g.Get<AudioSource>("MenuMusic").isPlaying && g.Get<AudioSource>("GameMusic").isPlaying);
			g.Crash(10);
			g.Do("GamePlay BackPressed");
			// BackPressed on the game over screen keeps GameOverMenu.
			Assert.Equal("GameOverMenu", g.Spawn.gamePlayMenu.CurrentPanel.name);
			g.Fly();
			g.Do("GamePlay StopGame");
			Assert.False(g.Player.gameObject.activeSelf);
			Assert.Equal("Main Menu", g.Spawn.gamePlayMenu.CurrentPanel.name);
			// StopGame turns the help flag back on.
			Assert.True(CountDown.help);
		}
	}

	[Fact]
	public void TheTutorialHintAnimatesOnTheFirstRunOnlyAndTheTunnelColliderFollows()
	{
		using (Launch g = new Launch())
		{
			Transform hint = g.Obj("TutorialHint").transform;
			g.Fly();
			g.Do("wait 0.5");
			// Within 0.5 seconds the hint moves left from 85.
			Assert.True(hint.position.x < 85);
			g.Do("wait 3.2");
			Assert.Equal(-5000, hint.position.y);
			// After 3.7 seconds the hint is parked at y -5000 and help is off, so a later run
			// leaves it there.
			Assert.False(CountDown.help);
			g.Crash(1);
			g.Fly();
			g.Do("wait 1");
			Assert.Equal(-5000, hint.position.y);
			// TunnelCollider keeps the same z as the player.
			Assert.Equal(g.Player.transform.position.z, g.Obj("TunnelCollider").transform.position.z);
		}
	}

	// The rules the runs rest on.

	[Fact]
	public void GetTunnelGivesThreeAlikeFromTheCurrentThemesTemplates()
	{
		using (Launch g = new Launch())
		{
			SpawnManager s = g.Spawn;
			string[][] themes = { new[] { "t1t0", "t1t1", "t1t2", "t1t3" }, new[] { "t2t0", "t2t1", "t2t2" }, new[] { "t3t0", "t3t1", "t3t2", "t3t3", "t3t4", "t3t5", "t3t6" } };
			for (int theme = 0; theme < 3; theme++)
			{
				s.currTheme = theme;
				while (s.sameCounter != 1) s.GetTunnel();
				HashSet<GameObject> picked = new HashSet<GameObject>();
				for (int i = 0; i < 150; i++)
				{
					GameObject t = s.GetTunnel();
					// Three calls in a row must return the same object.
					Assert.Same(t, s.GetTunnel());
					Assert.Same(t, s.GetTunnel());
					picked.Add(t);
				}
				// Reflection reads each template field by name; 150 groups must pick every
				// template of the theme and nothing else.
				Assert.Equal(themes[theme].Select(f => ((GameObject)typeof(SpawnManager).GetField(f).GetValue(s)).name).OrderBy(n => n), picked.Select(o => o.name).OrderBy(n => n));
			}
		}
	}

	[Fact]
	public void TheThemeChangesEveryTwentyOneTunnelsAndWraps()
	{
		using (Launch g = new Launch())
		{
			g.Fly();
			for (int i = 1; i <= 63; i++)
			{
				// Raising the spawn flag each frame spawns one tunnel.
				g.Player.spawn = true;
				g.Do("wait 0.02");
				// The theme is (i - 1) / 21 % 3, so i = 22 gives 1 and i = 43 gives 2.
				Assert.Equal((i - 1) / 21 % 3, g.Spawn.currTheme);
			}
			g.Do("wait 0.02");
			// One more frame after the 63rd tunnel finds the theme wrapped back to 0.
			Assert.Equal(0, g.Spawn.currTheme);
		}
	}

	[Fact]
	public void SpeedRampsByScoreBandIsCappedAndScoreCountsPerMode()
	{
		using (Launch g = new Launch())
		{
			g.Fly();
			// Each pair gives a z position and the increment expected there, so z 505 gives 70.
			float[][] bands = { new float[] { 300, 120 }, new float[] { 505, 70 }, new float[] { 5000, 30 }, new float[] { 10000, 10 }, new float[] { 20000, 1 } };
			foreach (float[] band in bands)
			{
				g.Player.transform.position = new Vector3(0, 0, band[0]);
				g.Do("wait 0.02");
				Assert.Equal(band[1], g.Player.speedIncrement);
			}
			// In survival the score is z / 10, so 20000 gives 2000.
			Assert.Equal(2000, SpawnManager.currScoreInt);
			g.Player.speed = 6100;
			g.Do("wait 0.02");
			// A speed of 6100 is capped to 6000.
			Assert.Equal(6000, g.Player.speed);
			g.Fly("ProMode");
			g.Player.transform.position = new Vector3(0, 0, 505);
			g.Do("wait 0.02");
			// In ProMode the score is z / 5, so 505 gives 101, and the increment there is 90.
			Assert.Equal(101, SpawnManager.currScoreInt);
			Assert.Equal(90, g.Player.speedIncrement);
		}
	}

	[Fact]
	public void OnlyABeatenBestIsSavedAndPosted()
	{
		using (Launch g = new Launch())
		{
			g.Fly();
			g.Crash(40);
			g.Fly();
			g.Crash(40);
			g.Fly();
			g.Crash(39);
			// Equalling the best (40) or falling short of it (39) neither saves nor posts, so
			// there is only one post.
			Assert.Equal(1, g.Count("sent to LEADERBOARD_ID_SURVIVAL"));
			Assert.Equal(40, ES2.Load<int>("survivalHigh"));
			g.Fly("ProMode");
			g.Crash(41);
			// ProMode saves to its own key and posts to its own board.
			Assert.Equal(41, ES2.Load<int>("proHigh"));
			Assert.Equal(1, g.Count("41 sent to LEADERBOARD_ID_PRO"));
		}
	}
}
