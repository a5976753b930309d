/*
 * Drives the game through Play's text commands and checks what it prints, the stored prefs, the
 * scripts' static flags and which named objects are active. The static constructor starts the game
 * and goes through the intro once, before any test, so every test finds a built menu and level
 * select. Helpers wrap the commands: run captures the console while they run, launch reloads from
 * scene 0, level unlocks and enters a level, and mouse steps one frame by hand. Several tests put
 * back a flag, the screen size or the pause that they changed, so that later tests are not
 * affected.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The game as the start joins it, driven by its commands. The scripts' static state outlives scene
/// loads, as in Unity, so each test first brings the game to a known point.
/// </summary>
public class GameTests {
	static GameTests() {
		Play.start();
		// Thirty frames are enough for the loading scene to give way to the menu before the
		// intro's first click.
		run("wait 30", "click fastButton");
	}

	// Runs the commands and returns what was printed meanwhile.
	static string run(params string[] commands) {
		StringWriter output = new StringWriter();
		// Each call points the console at a fresh writer and leaves it there. Output printed
		// between calls goes to the previous writer and never appears in a result.
		Console.SetOut(output);
		foreach (string c in commands)
			Play.Run(c);
		return output.ToString();
	}

	static bool shown(string name) { return Play.find(name).activeInHierarchy; }
	static string text(string name) { return Play.find(name).GetComponent<GUIText>().text; }
	static float spin() { return Motorcycle_Controller.self.rearWheel_left.rigidbody.angularVelocity.z; }

	// The intro again, from scene 0, with its buttons unlocked.
	static string launch() {
		// The load takes effect at the end of the first waited frame. The remaining frames reach
		// the menu, which LaunchCountsLoadsAndOpensTheMenu checks through loadedLevel 1.
		Application.LoadLevel(0);
		return run("wait 30");
	}

	// Level n from the level select, with its buttons unlocked.
	static void level(int n) {
		// Unlocking up to n makes level n's button answer. show(false) brings the select back with
		// playing false until the level starts.
		PlayerPrefs.SetInt("levelMax", n);
		Menu_LevelSelect.show(false);
		run("click level" + n, "wait 25");
	}

	// One frame with the pointer over that button, or over none.
	static void mouse(string name, bool held) {
		// The point (-1, -1) misses every button, since their rectangles begin at x 20.
		Input.mousePosition = name == null ? new Vector3(-1, -1, 0) : Play.centre(name);
		Input.mouseHeld = held;
		Play.frame();
	}

	[Fact]
	public void LaunchCountsLoadsAndOpensTheMenu() {
		PlayerPrefs.SetInt("numLoads", 4);
		// The 4 stored loads plus this launch give 5.
		Assert.Contains("LogScreen(Times Loaded: 5)", launch());
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(shown("intro"));
	}

	[Theory]
	[InlineData("fastButton", 0, false)]
	[InlineData("fancyButton", 5, false)]
	[InlineData("bikiniButton", 5, true)]
	public void IntroChoiceSetsGraphicsAndOpensLevelSelect(string button, int quality, bool bikini) {
		launch();
		string output = run("click " + button);
		Assert.Contains("SetQualityLevel(" + quality + ")", output);
		Assert.Equal(bikini, Persistent.inBikini);
		Assert.Equal(button == "fancyButton", output.Contains("doToast(Don't forget to rate"));
		Assert.True(shown("levelSelect"));
		Assert.False(shown("intro"));
	}

	[Fact]
	public void IntroLoadsItsBannerOnceAndTestBuildsWipeScores() {
		launch();
		run("click fastButton");
		PlayerPrefs.SetFloat("best", 50);
		PlayerPrefs.SetInt("medal", 2);
		PlayerPrefs.SetInt("shownRateScreen", 1);
		Persistent.testing = true;
		string output = launch();
		Persistent.testing = false;
		Assert.Single(Regex.Matches(output, "LoadBanner"));
		Assert.Equal(0, PlayerPrefs.GetFloat("best"));
		Assert.Equal(0, PlayerPrefs.GetInt("medal"));
		Assert.Equal(0, PlayerPrefs.GetInt("shownRateScreen"));
	}

	[Fact]
	public void LevelSelectStartsOnlyUnlockedLevels() {
		level(1);
		PlayerPrefs.SetInt("levelMax", 3);
		Menu_LevelSelect.show(false);
		// level4 is above the levelMax of 3, so the click does nothing and the current level stays
		// 1.
		run("click level4", "wait 2");
		Assert.True(shown("levelSelect"));
		Assert.Equal(1, Menu_LevelSelect.currentLevelID);
		run("click level3", "wait 2");
		Assert.False(shown("levelSelect"));
		Assert.True(Menu_LevelSelect.playing);
		// Level 3 is scene 4, because scenes 0 and 1 are loading and the menu.
		Assert.Equal(4, Application.loadedLevel);
	}

	[Fact]
	public void BikeAnswersKeysAndTouchesOnlyWhilePlaying() {
		level(1);
		run("hit StartTrigger", "hold Up 10", "touch left 5", "press Space");
		// Each flag holds for its frames alone: ten turns, five leans, one push.
		Assert.Equal(-10, spin());
		Assert.Equal(5, Motorcycle_Controller.self.rigidbody.angularVelocity.z);
		Assert.Equal(1, Motorcycle_Controller.self.rigidbody.velocity.y);
		// Play.frame rolls the bike by minus the spin each frame, so the negative spin carries it
		// forward.
		Assert.True(Motorcycle_Controller.bikePos > 0);
		Menu_LevelSelect.playing = false;
		run("hold Up 5", "touch throttle 5");
		Menu_LevelSelect.playing = true;
		// The spin is still -10: with playing false, the held key and the touch turn nothing.
		Assert.Equal(-10, spin());
	}

	[Fact]
	public void ControlsLayoutScalesWithTheScreen() {
		level(1);
		// 2048 by 1536 is twice the default screen. The last command restores the default so that
		// later tests keep the usual layout.
		run("screen 2048 1536", "wait 50");
		Rect left = Play.find("left").GetComponent<GUITexture>().pixelInset;
		Assert.Equal(240, left.width);
		Assert.Equal(30, left.x);
		Assert.Equal(40, Play.find("throttle").GetComponent<GUITexture>().pixelInset.y);
		run("screen 1024 768", "wait 50");
	}

	[Fact]
	public void CameraFollowsTheBikeAndSnapsBackWhenALevelStarts() {
		Persistent.inBikini = false;
		level(1);
		// find skips destroyed objects, so null means the level's own camera removed itself.
		Assert.Null(Play.find("levelCamera"));
		Transform cam = CameraFollow2D.self.transform;
		run("wait 300");
		Assert.Equal(1, cam.position.y, 2);
		Assert.Equal(-10, cam.position.z);
		Menu_LevelSelect.restartLevel();
		run("wait 2");
		Assert.True(cam.position.y > 4.5f);
	}

	[Fact]
	public void StartTriggerStartsTheRunOnceAndFinishUnlocksTheNextLevel() {
		level(1);
		run("hold Up 5");
		// Before the start trigger, the held key turns nothing.
		Assert.Equal(0, spin());
		run("hit StartTrigger", "hit Finish", "hit StartTrigger");
		// The StartTrigger hit after Finish does not give control back.
		Assert.False(Motorcycle_Controller.isControllable);
		Assert.True(shown("WinScreen"));
		Assert.False(shown("throttle"));
		Assert.Equal(2, PlayerPrefs.GetInt("levelMax"));
	}

	[Theory]
	[InlineData(2, 4, 4)]
	[InlineData(20, 20, 20)]
	public void UnlockOnlyMovesForwardAndStopsAt20(int levelID, int levelMax, int stored) {
		level(levelID);
		PlayerPrefs.SetInt("levelMax", levelMax);
		run("hit Finish");
		Assert.Equal(stored, PlayerPrefs.GetInt("levelMax"));
	}

	[Fact]
	public void CrashSoundsOnceAndShowsTheScoreUnlessCrashingIsDisabled() {
		level(1);
		BodyTrigger rider = Play.find("rider").GetComponent<BodyTrigger>();
		rider.disableCrashing = true;
		run("hit Ground");
		// With crashing disabled, a ground hit leaves crash false.
		Assert.False(Motorcycle_Controller.crash);
		rider.disableCrashing = false;
		string output = run("hit StartTrigger", "hold Up 30", "hit Ground", "hit Ground");
		foreach (string sound in new[] { "bonesCrackSound", "hitSound", "oohCrowdSound" })
			Assert.Single(Regex.Matches(output, sound));
		Assert.Contains("LogScreen(Level Crashed: 1)", output);
		Assert.True(shown("RestartScreen"));
		Assert.Equal(Mathf.Floor(Motorcycle_Controller.bikePos) + "m", text("myScore1"));
	}

	[Fact]
	public void MedalRisesOnlyOnANewBestAndTheDistanceIsFloored() {
		PlayerPrefs.SetFloat("best", 0);
		PlayerPrefs.SetInt("medal", 0);
		// The bests run 20.9 → 20m, 40.5 → 40m and 150.9 → 150m. Then 30 beats no best, so the
		// medal and best stay Platinum and 150m, until 201 gives Awesome.
		foreach (var (distance, medal, best) in new[] { (20.9f, "Bronze", "20m"), (40.5f, "Silver", "40m"), (150.9f, "Platinum", "150m"), (30f, "Platinum", "150m"), (201f, "Awesome", "201m") }) {
			Motorcycle_Controller.bikePos = distance;
			Menu_Ingame.showRestartScreen();
			Assert.Equal("Medal: " + medal, text("medalText1"));
			Assert.Equal(best, text("bestScore1"));
			Assert.Equal(Mathf.Floor(distance) + "m", text("myScore1"));
		}
	}

	[Theory]
	[InlineData("click restartButton")]
	[InlineData("press R")]
	[InlineData("press Return")]
	[InlineData("press Space")]
	public void RestartReloadsTheLevel(string command) {
		level(1);
		Motorcycle_Controller bike = Motorcycle_Controller.self;
		run("hit Ground", "wait 25", command, "wait 2");
		// Unity-style equality applies here, so the bike destroyed by the reload compares equal to
		// null while the variable still holds it.
		Assert.True(bike == null);
		Assert.False(Motorcycle_Controller.crash);
		Assert.False(shown("RestartScreen"));
	}

	[Fact]
	public void WinScreenGoesBackToTheMenuOrOnToTheNextLevel() {
		level(1);
		Assert.Contains("LogScreen(Level Exited: 1)", run("hit Finish", "wait 25", "click menuButton"));
		Assert.True(shown("levelSelect"));
		Assert.False(Menu_LevelSelect.playing);
		level(1);
		run("hit Finish", "wait 25", "click nextButton", "wait 2");
		Assert.Equal(2, Menu_LevelSelect.currentLevelID);
		// Level 2 is scene 3.
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void ScoreButtonsToastAndLinkButtonsOpenAddresses() {
		level(1);
		run("hit Ground", "wait 25", "click submitButton");
		Assert.Equal("Connecting...", text("toast"));
		// 310 frames are about 5.2 seconds at the fixed 1/60 s per frame, and by then the toast
		// has run out.
		run("wait 310");
		Assert.Equal("", text("toast"));
		run("click highScoresButton");
		Assert.Equal("Connecting...", text("toast"));
		launch();
		Assert.Contains("OpenURL(https://play.google.com/store/apps/developer", run("click moreGamesButton"));
		Assert.Contains("OpenURL(" + AdvertButton.adURL + ")", run("click adButton"));
	}

	[Fact]
	public void RateFlowOpensTheStoreOrGoesOn() {
		level(1);
		Menu_Ingame.showEnjoyScreen();
		run("wait 25", "click yesEnjoyButton");
		Assert.True(shown("rateScreen"));
		Assert.False(shown("enjoyScreen"));
		Assert.Contains("OpenURL(https://play.google.com/store/apps/details", run("wait 25", "click yesRateButton"));
		Assert.True(shown("levelSelect"));
		level(1);
		Menu_Ingame.showRateScreen();
		run("wait 25", "click noRateButton", "wait 2");
		// No-rate goes on to level 2.
		Assert.Equal(2, Menu_LevelSelect.currentLevelID);
	}

	[Fact]
	public void NextShowsTheRateScreenOnceFromLevel12AndTheLevelSelectAfter20() {
		PlayerPrefs.SetInt("shownRateScreen", 0);
		Persistent.shownRateScreen = false;
		level(11);
		run("hit Finish", "wait 25", "click nextButton", "wait 25");
		Assert.Equal(12, Menu_LevelSelect.currentLevelID);
		run("hit Finish", "wait 25", "click nextButton");
		// From level 12, Next shows the rate screen. Once it has been shown, a second finish of
		// level 12 goes straight on to 13, and after level 20 Next shows the select.
		Assert.True(shown("rateScreen"));
		level(12);
		run("hit Finish", "wait 25", "click nextButton", "wait 2");
		Assert.Equal(13, Menu_LevelSelect.currentLevelID);
		level(20);
		run("hit Finish", "wait 25", "click nextButton");
		Assert.True(shown("levelSelect"));
	}

	[Fact]
	public void EscapeOnTheIntroPausesUntilContinuedAndExitQuits() {
		launch();
		run("press Escape");
		Assert.True(shown("backScreen"));
		// Escape pauses, and timeScale stays 0 until the screen is continued or Escape is pressed
		// again.
		Assert.Equal(0, Time.timeScale);
		// Application.Quit only sets Engine.quitting, which only Main's loop reads, so the test
		// goes on.
		Assert.Contains("Application.Quit()", run("wait 25", "click preExit_ExitButton"));
		run("press Escape");
		Assert.False(shown("backScreen"));
		Assert.Equal(1, Time.timeScale);
		run("press Escape", "wait 25", "click preExit_ContinueButton");
		Assert.False(shown("backScreen"));
	}

	[Fact]
	public void LevelPassedGoesOnOrShowsTheLastWinAndBasicRestartHidesBottomControls() {
		level(1);
		Menu_Ingame.showRestartScreenBasic();
		Assert.True(shown("RestartScreenBasic"));
		Assert.False(shown("throttle"));
		Assert.True(shown("restart"));
		Menu_Ingame.showLevelPassed();
		run("wait 2");
		Assert.Equal(2, Menu_LevelSelect.currentLevelID);
		Menu_LevelSelect.currentLevelID = 20;
		Menu_Ingame.showLevelPassed();
		Assert.True(shown("WinScreenLastLevel"));
	}

	[Fact]
	public void ButtonAnswersOnlyUnlockedArmedAndPressedAndReleasedOverIt() {
		PlayerPrefs.SetInt("levelMax", 1);
		Menu_LevelSelect.show(false);
		run("click level1", "wait 2");
		Motorcycle_Controller bike = Motorcycle_Controller.self;
		run("click restart", "wait 20");
		Assert.True(bike != null);
		mouse("restart", true);
		mouse(null, false);
		// Pressing over the button and releasing elsewhere restarts nothing, and neither does
		// pressing elsewhere and releasing over it.
		mouse(null, true);
		mouse("restart", false);
		Assert.True(bike != null);

		// The pointer over the button since the level woke leaves it unarmed.
		Menu_LevelSelect.show(false);
		run("click level1");
		// 25 frames with the pointer resting over restart, not pressed.
		for (int i = 0; i < 25; i++)
			mouse("restart", false);
		bike = Motorcycle_Controller.self;
		run("click restart", "wait 2");
		Assert.True(bike != null);
		// The second click restarts the level.
		run("click restart", "wait 2");
		Assert.True(bike == null);
	}

	[Fact]
	public void SecondCameraDecidesWhichButtonsAnswer() {
		level(1);
		Motorcycle_Controller bike = Motorcycle_Controller.self;
		Menu_LevelSelect.pauseGame();
		// With the second camera on, the in-game restart does not answer.
		run("click restart");
		Menu_LevelSelect.unPauseGame();
		Assert.True(bike != null);
		Menu_Ingame.self.backScreen.SetActive(true);
		// The exit screen's rate button is shown but ignored until pauseGame turns the second
		// camera on.
		Assert.DoesNotContain("OpenURL", run("wait 25", "click rateMeButton"));
		Menu_LevelSelect.pauseGame();
		Assert.Contains("OpenURL", run("wait 1", "click rateMeButton"));
		// Hides the exit screen again before later tests.
		Menu_Ingame.hideBackScreen();
	}
}
