// The rules, branches and error paths the jobs rest on.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact drives scenes through the inherited helpers and asserts on the scene name, PlayerPrefs
/// keys, the Host log and what Host.Screen holds; prefs are written before the menu that has to see
/// them is opened.
/// </summary>
public class Rules : Game
{
	// an endless game of the full version, tutorial already played
	static Globals Endless(int side)
	{
		// The tutorial flags matter here: ModeMenuWizardHighScoresAndBack shows that without
		// AlreadyPlayedTutorial2 the wizard endless button loads tutorial_kill instead of
		// play_kill.
		mobileIntegration.SavePayStateOK();
		PlayerPrefs.SetInt("AlreadyPlayedTutorial", 1);
		PlayerPrefs.SetInt("AlreadyPlayedTutorial2", 1);
		ModeMenu(side);
		// Side 1 picks the warrior buttons; any other value picks the wizard ones.
		Press(side == 1 ? "Buttons/3_warrior_endless_btn" : "Buttons/3_wizard_endless_btn");
		return Find<Globals>("globals");
	}

	// a level of the adventure, opened from the level map with the levels before it cleared
	static Globals Adventure(int side, int number)
	{
		// The key is built from the side, e.g. side 1 and number 3 store "1_best_level" = 2, so
		// levels up to 2 count as cleared before level 3 is pressed.
		PlayerPrefs.SetInt(side + "_best_level", number - 1);
		ModeMenu(side);
		Press(side == 1 ? "Buttons/3_warrior_adventure_btn" : "Buttons/3_wizard_adventure_btn");
		PressLevel(number);
		return Find<Globals>("globals");
	}

	static SunRules Sun
	{
		// Find runs on every read, so after a scene reload the new sun is returned; facts that
		// keep a local copy use it only within one scene.
		get { return Find<SunRules>("Sun"); }
	}

	static GameObject Newest(string tag)
	{
		// Takes the last object with the tag as the one just created, so callers use it right
		// after a create call; with no tagged object, LINQ's Last throws
		// InvalidOperationException.
		return GameObject.FindGameObjectsWithTag(tag).Last();
	}

	// puts an object of the field on the sun, and runs the frame that sees it
	static void OntoTheSun(GameObject o)
	{
		// Sun is looked up again here, so this also works after Endless or Adventure has reloaded
		// the scene.
		o.transform.position = Sun.transform.position + new Vector3(10, 0, 0);
		Host.Frame();
	}

	[Fact]
	public void MainMenuIntroGamesAndBackKey()
	{
		Start("pre_main");
		// The first press on the games button signs in, which the achievements press then relies
		// on.
		Press("Buttons/btn_g+normal");
		Assert.True(mobileIntegration.isLoggedGames());
		Press("Buttons/games_achievements_green");
		Assert.Contains("mobileIntegration: showAchievementsGames", Host.Log);
		Press("Buttons/1_home_intro_btn");
		Assert.Equal("Trailer", Scene);
		// The menu is started again so Escape reaches pre_main and not the trailer; the short run
		// lets the key be handled before Quit is checked.
		Start("pre_main");
		Host.Key(KeyCode.Escape);
		Host.Run(0.1f);
		Assert.True(Host.Quit);
		Assert.Contains("Quit", Host.Log);
	}

	[Fact]
	public void ModeMenuWizardHighScoresAndBack()
	{
		mobileIntegration.SavePayStateOK();
		ModeMenu(2);
		Press("Buttons/3_wizard_endless_btn");
		// The first endless press goes to the tutorial and sets the flag, so the second press at
		// 74 reaches play_kill.
		Assert.Equal("tutorial_kill", Scene);
		Assert.Equal(1, PlayerPrefs.GetInt("AlreadyPlayedTutorial2"));
		ModeMenu(2);
		Press("Buttons/3_wizard_endless_btn");
		Assert.Equal("play_kill", Scene);
		ModeMenu(2);
		// The first highscores press only signs in; the second opens the leaderboard, whose log
		// line ends in ": no scores" when nothing is stored.
		Press("Buttons/3_wizard_highscores_btn");
		Assert.True(mobileIntegration.isLoggedGames());
		Press("Buttons/3_wizard_highscores_btn");
		Assert.Contains("mobileIntegration: showLeaderboardsGames " + mobileIntegration.LEADERBOARD_ID_WIZARD_ENDLESS + ": no scores", Host.Log);
		Press("Buttons/3_wizard_back_btn");
		Assert.Equal("pre_main", Scene);
	}

	[Fact]
	public void SelectNameRefusedGivesAShyPlayer()
	{
		Start("pre_main");
		Press(2);
		Press("Buttons/1_home_no_btn");
		// Declining the name prompt stores "Shy player" rather than leaving the key empty.
		Assert.Equal("Shy player", PlayerPrefs.GetString("player_name", ""));
		Assert.Equal("mode_menu", Scene);
	}

	[Fact]
	public void SettingsSwitchBackCycleDownClearDataAndSignOut()
	{
		PlayerPrefs.SetString("player_name", "Tester");
		mobileIntegration.signInGames();
		Start("pre_main");
		Press("Buttons/2_select_settings_btn");
		Press(2);
		// Two presses of the same element a second apart leave GameAudio at 1 with the music
		// playing.
		Host.Run(1);
		Press(2);
		Assert.Equal(1, PlayerPrefs.GetInt("GameAudio"));
		Assert.True(GameObject.Find("music(Clone)").audio.isPlaying);
		// Each press of element 5 moves to the next mode in this order, so from an unset key the
		// first press gives joystick.
		foreach (string mode in new string[] { "joystick", "touch", "accelerometer" })
		{
			Press(5);
			Assert.Equal(mode, PlayerPrefs.GetString("control", ""));
		}
		Press(6);
		Assert.Contains("OpenURL: market://search?q=pub:Example+Studio", Host.Log);
		Press("Buttons/games_controller_dark_grey");
		Assert.False(mobileIntegration.isLoggedGames());
		// The default "x" shows sign-out writes an empty name rather than deleting the key.
		Assert.Equal("", PlayerPrefs.GetString("player_name", "x"));
		// Element 7 opens the reset prompt; 2 cancels back to the settings texture, while 7 then 1
		// confirms and returns to pre_main.
		Press(7);
		Assert.Contains(Host.Screen, e => e.Texture == "Textures/4_settings_reset_user");
		Press(2);
		Assert.Contains(Host.Screen, e => e.Texture == "Textures/4_settings");
		Press(7);
		Press(1);
		Assert.Equal("pre_main", Scene);
		// After the reset both keys are gone, so the defaults "none" and -1 come back.
		Assert.Equal("none", PlayerPrefs.GetString("control", "none"));
		Assert.Equal(-1, PlayerPrefs.GetInt("GameAudio", -1));
	}

	[Fact]
	public void CrossPromotionBannerIsShownOnceAndNotOnEarlyStarts()
	{
		// firstTime is private and static, so it is set back to true by reflection before each
		// Start to make that start count as the first of the run.
		var firstTime = typeof(PreInitCamera).GetField("firstTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		firstTime.SetValue(null, true);
		// With NumExecutions at 1 no banner appears.
		PlayerPrefs.SetInt("NumExecutions", 1);
		Start("pre_main");
		Host.Run(1);
		Assert.Null(Button("Buttons/1_home_no_btn"));
		firstTime.SetValue(null, true);
		// Both shown flags set means no banner is left to show.
		PlayerPrefs.SetInt("CrossPromoShown7", 1);
		PlayerPrefs.SetInt("CrossPromoShown9", 1);
		Start("pre_main");
		Host.Run(1);
		Assert.Null(Button("Buttons/1_home_no_btn"));
		PlayerPrefs.SetInt("CrossPromoShown7", 0);
		PlayerPrefs.SetInt("CrossPromoShown9", 0);
		firstTime.SetValue(null, true);
		Start("pre_main");
		// With both flags cleared a banner appears within 5 s and exactly one flag is set, so the
		// sum is 1.
		WaitFor(() => Button("Buttons/1_home_no_btn") != null, 5);
		Assert.Equal(1, PlayerPrefs.GetInt("CrossPromoShown7") + PlayerPrefs.GetInt("CrossPromoShown9"));
		Press("Buttons/1_home_no_btn");
		Assert.Null(Button("Buttons/1_home_no_btn"));
		// Closing the banner must not log a click line.
		Assert.DoesNotContain(Host.Log, line => line.Contains("accion=click"));
	}

	[Fact]
	public void TheLiteGatesHoldUntilTheStorePays()
	{
		PlayerPrefs.SetInt("1_best_level", 2);
		ModeMenu(1);
		Press("Buttons/3_warrior_adventure_btn");
		// The last "next level" element is pressed; in the lite game it keeps the levels scene and
		// shows the buy overlay.
		Press(Host.Screen.Last(e => e.Texture == "Buttons/3_2_select_next_level_bg").Number);
		Assert.Equal("levels", Scene);
		Assert.Contains(Host.Screen, e => e.Texture == "Textures/10_buy_pro");
		PressBuy();
		Host.Run(2);
		// The store does not pay yet, so the purchase leaves the lite state on.
		Assert.True(Statics.IS_LITE);
		Host.Run(1);
		Press("Buttons/10_buy_pro_close_btn");
		Assert.Equal("levels", Scene);
		Assert.DoesNotContain(Host.Screen, e => e.Texture == "Textures/10_buy_pro");
		PressLevel(2);
		Assert.Equal("test", Scene);
		// Without paying, level 2 loads with no shield power-up icon.
		Assert.Null(Button("Textures/power_up_shield_icon"));

		// Once the store pays, the same buy flow unlocks the game and the endless button reaches
		// the tutorial, whose flags were never set here, now with the shield icon.
		mobileIntegration.storePays = true;
		ModeMenu(1);
		Press("Buttons/3_warrior_endless_btn");
		PressBuy();
		Host.Run(2);
		Assert.False(Statics.IS_LITE);
		Assert.Contains("unlock_game ok", Host.Log);
		Press("Buttons/3_warrior_endless_btn");
		Assert.Equal("tutorial", Scene);
		Assert.NotNull(Button("Textures/power_up_shield_icon"));
	}

	[Fact]
	public void LevelGameShowsItsNewsAndPowerUpsOnTime()
	{
		mobileIntegration.SavePayStateOK();
		Globals globals = Adventure(1, 3);
		// Raising maxSize keeps the sun from ending the level before the waits below.
		Sun.maxSize = int.MaxValue; // no supernova before the level's news and power-ups
		Assert.Equal(4, GameObject.FindGameObjectsWithTag("Respawn").Length);
		Assert.Contains("Mar", Text);
		// The news text comes no sooner than 10 s in and the first item or item point no sooner
		// than 15 s.
		WaitFor(() => Text.Contains("Vladimir Putin wins"), 11);
		Assert.True(Time.timeSinceLevelLoad >= 10);
		WaitFor(() => GameObject.FindGameObjectsWithTag("item").Length > 0 || globals.itemPoints > 0, 6);
		Assert.True(Time.timeSinceLevelLoad >= 15);
	}

	[Fact]
	public void WarriorLevelIsLostInASupernovaAndClearedOnItsLastDay()
	{
		Globals globals = Adventure(1, 2);
		// Left alone, the warrior's level ends within 90 s and best_level stays at 1.
		WaitFor(() => globals.END_GAME, 90);
		Host.Run(1);
		Assert.Equal("test", Scene);
		Assert.Contains(Host.Screen, e => e.Texture == "Textures/7_level_lose_warrior_bg");
		// The lose screen holds exactly two numbered elements with blank text lower than y 200.
		Assert.Equal(2, Host.Screen.Count(e => e.Number > 0 && e.Text == " " && e.Rect.y > 200));
		Assert.Equal(1, PlayerPrefs.GetInt("1_best_level"));

		Level level = Find<Level>("level");
		// Setting endTime one unit past startTime makes the restarted match reach its last day at
		// once, so end_level loads and best_level becomes 2.
		level.endTime = level.startTime + 1;
		globals.restartMatch();
		WaitFor(() => Scene == "end_level", 5);
		Assert.Equal(2, PlayerPrefs.GetInt("1_best_level"));
		NoExceptions();
	}

	[Fact]
	public void PauseAndLoserMenus()
	{
		Globals globals = Endless(1);
		Press("pause");
		Assert.True(globals.PAUSE);
		Assert.Equal(0, Time.timeScale);
		// Element 3 resumes and sets timeScale back to 1.
		Press(3);
		Assert.False(globals.PAUSE);
		Assert.Equal(1, Time.timeScale);
		// The Menu key, given across frames, also opens the pause menu.
		Host.Key(KeyCode.Menu);
		Host.Frame();
		Host.Key(KeyCode.Menu);
		Host.Run(0.1f);
		Assert.True(globals.PAUSE);
		Press(3);
		Press("pause");
		// Element 2 reloads the same scene with a new globals object and only one pause element.
		Press(2);
		Assert.Equal("test", Scene);
		Assert.Single(Host.Screen, e => e.Texture == "pause");
		Assert.NotSame(globals, Find<Globals>("globals"));
		globals = Find<Globals>("globals");
		WaitFor(() => globals.END_GAME, 90);
		Host.Run(1);
		// After the game ends, the last numbered blank element leads back to mode_menu with time
		// running, the records view on ENDLESS and globals removed.
		Press(Host.Screen.Last(e => e.Number > 0 && e.Text == " ").Number);
		Assert.Equal("mode_menu", Scene);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(Campaign.ENDLESS, Find<Campaign>("campaign").records_view);
		Assert.Null(GameObject.Find("globals"));
		Press("Buttons/3_warrior_endless_btn");
		// Escape in the endless game also returns to mode_menu.
		Host.Key(KeyCode.Escape);
		Host.Run(0.1f);
		Assert.Equal("mode_menu", Scene);
		NoExceptions();
	}

	[Fact]
	public void PauseMenuGoesToTheMenuThroughTheBuyOverlayInLite()
	{
		Adventure(1, 2);
		Press("pause");
		// In the lite level, element 1 of the pause menu shows the buy overlay with time running,
		// and closing it goes to mode_menu with the level gone.
		Press(1);
		Assert.Equal(1, Time.timeScale);
		Assert.Contains(Host.Screen, e => e.Texture == "Textures/10_buy_pro");
		Host.Run(2.6f);
		Press("Buttons/10_buy_pro_close_btn");
		Assert.Equal("mode_menu", Scene);
		Assert.Null(GameObject.Find("level"));
	}

	[Fact]
	public void SunGrowsOnPlanetsAndTheShieldTakesThreeHits()
	{
		Globals globals = Endless(1);
		SunRules sun = Sun;
		globals.createPlanet();
		GameObject planet = Newest("Respawn");
		float size = planet.transform.localScale.x;
		OntoTheSun(planet);
		// The sun grows by half the planet's scale, e.g. scale 40 from a sun of 100 gives 120.
		Assert.Equal(100 + size / 2, sun.sizeTarget.x);
		Assert.Equal(1, globals.planetHits);
		// The planet is sent away to at least 2100 on x rather than destroyed, so the same object
		// can be hit again.
		Assert.True(Math.Abs(planet.transform.position.x) >= 2100);
		Vector3 shaken = Find<MeshFilter>("Sun").mesh.vertices[0];
		Host.Frame();
		// The sun's mesh vertex moves between frames after a hit.
		Assert.NotEqual(shaken.x, Find<MeshFilter>("Sun").mesh.vertices[0].x);

		Press("Textures/power_up_shield_icon");
		OntoTheSun(Newest("item"));
		Host.Frame();
		Assert.True(sun.hasShield);
		Assert.Equal(1, globals.itemPoints);
		// The shield takes three planet hits, each counted as destroyed, without growing the sun,
		// and its icon is gone afterwards.
		for (int hit = 1; hit <= 3; hit++)
		{
			Assert.True(sun.hasShield);
			OntoTheSun(planet);
		}
		Assert.False(sun.hasShield);
		Assert.Equal(100 + size / 2, sun.sizeTarget.x);
		Assert.Equal(3, globals.destroyedPlanets);
		Assert.Null(Button("Textures/power_up_shield_icon"));
	}

	[Fact]
	public void FrenzyDestroysPlanetsAndFusRoDahClearsTheField()
	{
		Globals globals = Endless(1);
		SunRules sun = Sun;
		Press("Textures/power_up_cocos_icon");
		OntoTheSun(Newest("item"));
		Host.Frame();
		Assert.True(sun.hasCocos);
		globals.createPlanet();
		GameObject planet = Newest("Respawn");
		OntoTheSun(planet);
		Host.Frame();
		// Unity's bool conversion is false once an object is destroyed; in frenzy the planet is
		// destroyed and the sun stays at 100.
		Assert.False(planet);
		Assert.Equal(1, globals.destroyedPlanets);
		Assert.Equal(100, sun.sizeTarget.x);
		// Frenzy ends once COCOS_TIME has passed.
		Host.Run(Item.COCOS_TIME + 1);
		Assert.False(sun.hasCocos);

		for (int i = 0; i < 4; i++)
		{
			globals.createPlanet();
			// Four planets are put at x 300, 400, 500 and 600.
			Newest("Respawn").transform.position = new Vector3(300 + i * 100, 0, 0);
		}
		Press("Textures/power_up_fus_icon");
		OntoTheSun(Newest("item"));
		Host.Run(1);
		Assert.False(sun.fusrodahMode);
		// The destroyed count rises by those four, 1 + 4, and two Respawn objects are still
		// counted afterwards.
		Assert.Equal(1 + 4, globals.destroyedPlanets);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Respawn").Length);
	}

	[Fact]
	public void CometShrinksTheSunAndIsGone()
	{
		Globals globals = Endless(1);
		SunRules sun = Sun;
		// Sun size is set to 300 so the shrink can be measured.
		sun.sizeTarget = new Vector3(300, 300, 300);
		globals.createComet();
		GameObject comet = Newest("comet");
		OntoTheSun(comet);
		Host.Frame();
		Assert.False(comet);
		Assert.Equal(300 - comet.transform.localScale.x / 2, sun.sizeTarget.x);
		Assert.Equal(1, globals.itemPoints);

		globals.createComet();
		comet = Newest("comet");
		// A comet placed at y 1400 and moving upward at 1000 is gone within half a second.
		comet.transform.position = new Vector3(0, 1400, 0);
		comet.rigidbody.velocity = new Vector3(0, 1000, 0);
		Host.Run(0.5f);
		Assert.False(comet);
	}

	[Fact]
	public void BlackHoleSwallowsPlanetsAndCloses()
	{
		Globals globals = Endless(1);
		globals.createHole();
		GameObject hole = Newest("blackhole");
		// Each planet gets two frames to be swallowed, and the hole closes after MAX_COLLISIONS
		// planets.
		for (int i = 0; i < BlackHole.MAX_COLLISIONS; i++)
		{
			Assert.True(hole);
			globals.createPlanet();
			GameObject planet = Newest("Respawn");
			planet.transform.position = hole.transform.position + new Vector3(10, 0, 0);
			Host.Frame();
			Host.Frame();
			Assert.False(planet);
		}
		Assert.False(hole);
	}

	[Fact]
	public void SunFollowsEachControlModeAndIceSlowsIt()
	{
		PlayerPrefs.SetString("control", "touch");
		Endless(1);
		// 1024 * 0.75 = 768 on x at height 384; the sun ends between 1000 and 1050 on x with y
		// near 0.
		Host.Touch(1024 * 0.75f, 384);
		Host.Run(2);
		Assert.InRange(Sun.transform.position.x, 1000, 1050);
		Assert.InRange(Math.Abs(Sun.transform.position.y), 0, 1);
		Host.Release();

		PlayerPrefs.SetString("control", "joystick");
		Endless(1);
		// A drag from x 100 to 400 moves the sun right by more than 1000 in one second.
		Host.Touch(100, 384);
		Host.Frame();
		Host.Touch(400, 384);
		Host.Run(1);
		float moved = Sun.transform.position.x;
		Assert.True(moved > 1000);
		Host.Release();

		Endless(1);
		Sun.hasIceSpeed = true;
		Host.Touch(100, 384);
		Host.Frame();
		Host.Touch(400, 384);
		Host.Run(1);
		// With ice the same drag moves it about a third as far, within 50.
		Assert.InRange(Sun.transform.position.x, moved / 3 - 50, moved / 3 + 50);
		Host.Release();

		// Clearing all prefs removes the control key; the touch at 406 then leaves x near 0 while
		// the tilt moves the sun down to -1500 + 50 = -1450.
		PlayerPrefs.DeleteAll();
		Endless(1);
		Host.Touch(1000, 700);
		Host.Tilt(0, -1);
		Host.Run(1);
		Assert.True(Sun.transform.position.y < -1000);
		Assert.InRange(Sun.transform.position.x, -1, 1);
		Host.Run(2);
		Assert.Equal(-1500 + 50, Sun.transform.position.y);
	}

	[Fact]
	public void WizardThrowsPlanetsBySlidingAndTheSunAvoidsThem()
	{
		Globals globals = Endless(2);
		globals.createPlanet();
		GameObject planet = Newest("Respawn");
		Vector3 still = planet.transform.position;
		Host.Run(1);
		// An untouched wizard planet stays still.
		Assert.Equal(still, planet.transform.position);
		// Sliding up 5 throws it at 500 to 700 upward; sliding down reverses the speed.
		Slide(planet, 0, 5);
		Assert.True(planet.GetComponent<Gravitable>().isThrown);
		Assert.InRange(planet.rigidbody.velocity.y, 500, 700);
		Slide(planet, 0, -5);
		Assert.InRange(planet.rigidbody.velocity.y, -700, -500);

		globals.createPlanet();
		Newest("Respawn").transform.position = new Vector3(300, 0, 0);
		Host.Run(0.5f);
		// The sun moves away from a planet at x 300, to about -300 in half a second and to about
		// -400 in the next half with ice.
		Assert.InRange(Sun.transform.position.x, -320, -280);
		Sun.hasIceSpeed = true;
		Host.Run(0.5f);
		Assert.InRange(Sun.transform.position.x, -420, -380);

		GameObject other = Newest("Respawn");
		other.GetComponent<Gravitable>().isThrown = true;
		planet.transform.position = new Vector3(1500, 1000, 0);
		other.transform.position = new Vector3(1510, 1000, 0);
		Host.Frame();
		// Two planets 10 apart, one thrown, both stop being thrown after a frame.
		Assert.False(planet.GetComponent<Gravitable>().isThrown);
		Assert.False(other.GetComponent<Gravitable>().isThrown);
	}

	[Fact]
	public void AchievementsAreRecordedOnce()
	{
		Endless(1);
		Assert.Equal(1, PlayerPrefs.GetInt("logro_jugar_endless"));
		// setLogro returns true only on the first call for each achievement.
		Assert.False(Logros.setLogro(Logros.jugar_endless));
		Assert.True(Logros.setLogro(Logros.jugar_level1));
		Assert.False(Logros.setLogro(Logros.jugar_level1));
		Start("main");
		Host.Frame();
		// The definitions are read after a frame of the main scene, 21 entries in all.
		Assert.Equal("Big meal", Logros.definitions[Logros.burger + "_name"]);
		Assert.Equal(21, Logros.definitions.Count);
	}

	[Fact]
	public void NextScorerComesFromTheLeaderboard()
	{
		mobileIntegration.signInGames();
		Globals globals = Endless(1);
		WaitFor(() => globals.END_GAME, 90);
		Endless(1);
		// After one signed-in game, the next endless game shows rank 1, the player's name and the
		// finished days as the next score.
		Assert.Contains("Next score:\n1 " + mobileIntegration.playerName + "\n" + globals.finishTime + " days", Text);
		Assert.Contains(Host.Screen, e => e.Texture == mobileIntegration.avatarUrl);

		globals = Find<Globals>("globals");
		// A two-entry score list is set directly, and with nextMax 0 the next name becomes
		// "Record!" within 5 s.
		globals.googleScores = (UnityScript.Lang.Array)JSONParser.JSONParse("[{\"score\":1,\"rank\":2,\"name\":\"A\",\"icon\":\"a\"},{\"score\":2,\"rank\":1,\"name\":\"B\",\"icon\":\"b\"}]");
		globals.nextMax = 0;
		globals.setNextScorer();
		Host.Run(5);
		Assert.Equal("Record!", globals.nextName);
	}

	[Fact]
	public void LevelEndKeepsTheBestScoreAndCountsTheWizardsTime()
	{
		PlayerPrefs.SetInt("2high_score_1", 99999);
		ModeMenu(2);
		Globals globals = EndedGame();
		globals.level = 1;
		globals.planetHits = 3;
		globals.playedTime = 14;
		Host.LoadLevel("end_level");
		// 5000 + 3 * 100 + 8 * 150 = 6500, from playedTime 14 and three planet hits.
		Assert.Contains("TOTAL:    " + (5000 + 3 * 100 + 8 * 150), Text);
		Assert.Contains("TIME: 8 x 150", Text);
		// The stored 99999 is higher, so it is kept, and with three hits logro_mes_intacte stays
		// 0.
		Assert.Equal(99999, PlayerPrefs.GetInt("2high_score_1"));
		Assert.Equal(1, PlayerPrefs.GetInt("logro_jugar_level1"));
		Assert.Equal(0, PlayerPrefs.GetInt("logro_mes_intacte"));
		Press("Buttons/7_level_cleared_tryagain_btn");
		// Trying again from the wizard's menu loads play_kill.
		Assert.Equal("play_kill", Scene);
	}

	[Fact]
	public void CalendarTurnsTheMonthAndRecordsFormatTheirDate()
	{
		Globals globals = EndedGame();
		// Day indexes start at 0: 30 is 31 Jan, 31 is 1 Feb, 59 is 29 Feb and 60 is 1 Mar.
		Assert.Equal("31 Jan", globals.formatDate(30));
		Assert.Equal("1 Feb", globals.formatDate(31));
		Assert.Equal("29", globals.formatDay(59));
		Assert.Equal("1", globals.formatDay(60));
		Assert.Equal("Mar", globals.formatMonth(60));
		recordsCamera records = new GameObject("records").AddComponent<recordsCamera>();
		// The component is disabled so Unity does not call its update methods and only
		// formatEndTime is exercised.
		records.enabled = false;
		Assert.Equal("1 Jan 2012", records.formatEndTime(0));
		Assert.Equal("31 Jan 2012", records.formatEndTime(30));
		Assert.Equal("1 Feb 2012", records.formatEndTime(31));
	}

	[Fact]
	public void EndlessRecordIsSentWithItsCheckAndItsPositionShown()
	{
		PlayerPrefs.SetString("player_name", "Runner");
		Globals globals = EndedGame();
		globals.finishTime = 45;
		Host.LoadLevel("records");
		Host.Run(0.5f);
		// finishTime 45 is stored and sent, and the last label ends with day 45, 15 Feb 2012.
		Assert.Equal(45, PlayerPrefs.GetInt("1_endless_score"));
		Assert.Contains("mobileIntegration: setRecordMobile 1 1 45", Host.Log);
		Assert.Matches("^[0-9]+\\. 15 Feb 2012$", Host.Screen.Last(e => e.Kind == "label").Text);
		Assert.Contains(" Runner", Text);
		Assert.Null(GameObject.Find("globals"));

		PlayerPrefs.SetInt("1_best_level", 1);
		// With a stored 999999, the endless highscores list shows it first.
		PlayerPrefs.SetInt("1high_score_1", 999999);
		EndedGame().finishTime = 2;
		Host.LoadLevel("records");
		Host.Run(0.5f);
		Press("Textures/8_highscores_btn_endless");
		Assert.Equal("1. 999999", Host.Screen.Last(e => e.Kind == "label").Text);
		NoExceptions();
	}
}
