// One short test for each job of the game, through the example host's scenes.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test starts from Game's constructor: host reset, prefs empty, random seeded with 0; tests
/// run one at a time, as they share the host's static state.
/// </summary>
public class Jobs : Game
{
	/// <summary>
	/// Run(3.1f) is 93 frames of 1/30 s, just past three seconds; Press(string) throws a
	/// NullReferenceException if no button carries the texture, so it also checks the splash is
	/// drawn.
	/// </summary>
	[Fact]
	public void StartUpShowsTheLogoThenTheSplashThatOpensTheComic()
	{
		// The extra frame is needed because a level a script requests is only loaded at the start
		// of the next Host.Frame.
		Start("main");
		Host.Frame();
		Assert.Equal("entrance_trailer", Scene);
		Assert.True(GameObject.Find("music").audio.isPlaying);
		Assert.Contains("mobileIntegration: inicializar lite", Host.Log);
		Assert.NotNull(Button("logo"));
		Assert.Null(Button("splash"));
		Host.Run(3.1f);
		Press("splash");
		Assert.Equal("Trailer", Scene);
		NoExceptions();
	}

	/// <summary>
	/// Run(1) and Run(2.1) bring the comic to about 3.1 s, past the three seconds before page two;
	/// Run(13) brings it to about 16.1 s, past the 15 s of page six.
	/// </summary>
	[Fact]
	public void IntroComicShowsSixPagesOneEveryThreeSecondsThenSkips()
	{
		ModeMenu(1);
		Press("Buttons/3_wizard_back_btn");
		Press("Buttons/1_home_intro_btn");
		Host.Run(1);
		Assert.Contains(Host.Screen, e => e.Texture == "Textures/comic/story_img1");
		Assert.DoesNotContain(Host.Screen, e => e.Texture == "Textures/comic/story_img2");
		Host.Run(2.1f);
		Assert.Contains(Host.Screen, e => e.Texture == "Textures/comic/story_img2");
		Host.Run(13);
		Assert.Contains(Host.Screen, e => e.Texture == "Textures/comic/story_img6");
		Press("skip");
		Assert.Equal("pre_main", Scene);
		NoExceptions();
	}

	/// <summary>
	/// Button numbers count the buttons drawn in a frame from 1, in OnGUI order, so Press(1) is the
	/// first one drawn.
	/// </summary>
	[Fact]
	public void MainMenuSetsTheCampaignAndAsksForANameFirst()
	{
		Start("pre_main");
		Press(1);
		Assert.Equal("select_name", Scene);
		Assert.Equal(Campaign.GOOD, Find<Campaign>("campaign").LEVEL);
		PlayerPrefs.SetString("player_name", "Tester");
		Start("pre_main");
		Assert.Contains("Hi, Tester", Text);
		Press(2);
		Assert.Equal("mode_menu", Scene);
		Assert.Equal(Campaign.BAD, Find<Campaign>("campaign").LEVEL);
		NoExceptions();
	}

	[Fact]
	public void SettingsSaveTheSwitchesAndCycleTheControl()
	{
		Start("pre_main");
		Press("Buttons/2_select_settings_btn");
		Assert.Contains("accelerometer", Text);
		Press(2);
		Press(3);
		Press(4);
		// A default of 1 makes these checks fail if a switch was never written, as Host.Reset
		// emptied the prefs.
		Assert.Equal(0, PlayerPrefs.GetInt("GameAudio", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("GameFx", 1));
		Assert.Equal("touch", PlayerPrefs.GetString("control", ""));
		Assert.Contains("touch", Text);
		NoExceptions();
	}

	[Fact]
	public void ShareOpensTheThreeLinksAndCloses()
	{
		Start("pre_main");
		Press("Buttons/2_select_share_btn");
		// Each Run(2) is 60 frames, time for the panel to open, or to close before the check
		// below.
		Host.Run(2);
		Press("Buttons/2_select_facebook_btn");
		Press("Buttons/2_select_twitter_btn");
		Press("Buttons/2_select_google_btn");
		Assert.Equal(3, Host.Log.Count(line => line.StartsWith("OpenURL: http")));
		Press("Buttons/2_close_btn");
		Host.Run(2);
		Assert.Null(Button("Buttons/2_select_facebook_btn"));
		NoExceptions();
	}

	[Fact]
	public void CrossPromotionShowsABannerOnTheThirdStart()
	{
		PlayerPrefs.SetInt("NumExecutions", 2);
		// Host.Reset does not touch this private static field, so it is set back to true by
		// reflection before the start.
		typeof(PreInitCamera).GetField("firstTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, true);
		Start("pre_main");
		// Up to 5 s, 150 frames, are allowed; the banner comes through the local WebServers that
		// Game's constructor set as proxy, and WWW names its texture by the image address.
		WaitFor(() => Button("Buttons/1_home_ok_btn") != null, 5);
		Assert.Equal(3, PlayerPrefs.GetInt("NumExecutions"));
		Assert.Contains(Host.Screen, e => e.Texture != null && e.Texture.StartsWith("http://promo.example/images/banners/banner"));
		Press("Buttons/1_home_ok_btn");
		Assert.Contains(Host.Log, line => line.StartsWith("OpenURL: http://promo.example/banner_server.php?id_producto=23&accion=click&id_banner="));
		Assert.Null(Button("Buttons/1_home_ok_btn"));
		NoExceptions();
	}

	[Fact]
	public void PlayerNameComesFromGamesOrIsAShyPlayer()
	{
		Start("pre_main");
		Press(1);
		Press("Buttons/1_home_ok_btn");
		Assert.Equal("mode_menu", Scene);
		Assert.Equal(mobileIntegration.playerName, PlayerPrefs.GetString("player_name", ""));
		Assert.Equal(mobileIntegration.avatarUrl, PlayerPrefs.GetString("player_image", ""));
		NoExceptions();
	}

	[Fact]
	public void ModeMenuOpensLevelsAndTheEndlessTutorialFirst()
	{
		mobileIntegration.SavePayStateOK();
		ModeMenu(1);
		Press("Buttons/3_warrior_endless_btn");
		Assert.Equal("tutorial", Scene);
		// The second press skips the tutorial: the played flag, written on entering it, stays in
		// the prefs until the next test's reset.
		ModeMenu(1);
		Press("Buttons/3_warrior_endless_btn");
		Assert.Equal("test", Scene);
		ModeMenu(1);
		Press("Buttons/3_warrior_adventure_btn");
		Assert.Equal("levels", Scene);
		ModeMenu(1);
		// Escape is held for the next frame only and counts as released in the one after, where
		// GetKeyUp sees it; 0.2 s is 6 frames, enough for that and the level load.
		Host.Key(KeyCode.Escape);
		Host.Run(0.2f);
		Assert.Equal("pre_main", Scene);
		Assert.False(Host.Quit);
		NoExceptions();
	}

	[Fact]
	public void BuyingTheFullGameAsksTheStoreAndStaysLiteUnpaid()
	{
		ModeMenu(1);
		Press("Buttons/3_warrior_endless_btn");
		Assert.Equal("mode_menu", Scene);
		PressBuy();
		Assert.Contains(Host.Log, line => line.StartsWith("mobileIntegration: startPurchaseInApp unlock_game"));
		Host.Run(2);
		Assert.True(Statics.IS_LITE);
		Press("Textures/button");
		Assert.Equal("promo_code", Scene);
		NoExceptions();
	}

	[Fact]
	public void PromoCodeIsCheckedByTheServerAndRefused()
	{
		Start("promo_code");
		// The typed text goes into the next TextField drawn, cut to its maxLength, and is then
		// cleared, so it is entered only once.
		Host.Type("FREEGAME");
		Host.Frame();
		Press("Buttons/1_home_ok_btn");
		WaitFor(() => Text.Contains("not valid"), 5);
		Assert.True(Statics.IS_LITE);
		Press("Buttons/1_home_no_btn");
		Assert.Equal("pre_main", Scene);
		Assert.Equal("", PlayerPrefs.GetString("player_name", ""));
		NoExceptions();
	}

	[Fact]
	public void LevelMapUnlocksFromTheBestLevelAndSetsTheLevelsDates()
	{
		// With best level 1, the map shows level 1 cleared and ten locked, and PressLevel(2) takes
		// the second drawn next-level background, whose level runs from date 31 to 60.
		PlayerPrefs.SetInt("1_best_level", 1);
		ModeMenu(1);
		Press("Buttons/3_warrior_adventure_btn");
		Assert.Equal(10, Host.Screen.Count(e => e.Texture == "Buttons/3_2_select_level_lock"));
		Assert.Single(Host.Screen, e => e.Texture == "Buttons/3_2_select_level_succeed");
		PressLevel(2);
		Assert.Equal("test", Scene);
		Level level = Find<Level>("level");
		Assert.Equal(2, level.LEVEL);
		Assert.Equal(31, level.startTime);
		Assert.Equal(60, level.endTime);
		NoExceptions();
	}

	[Fact]
	public void WarriorEndlessGameEndsInASupernovaWithTheLoserMenu()
	{
		mobileIntegration.SavePayStateOK();
		PlayerPrefs.SetInt("AlreadyPlayedTutorial", 1);
		ModeMenu(1);
		Press("Buttons/3_warrior_endless_btn");
		Assert.Contains("Date", Text);
		Globals globals = Find<Globals>("globals");
		WaitFor(() => GameObject.FindGameObjectsWithTag("Respawn").Length > 0, 5);
		// Up to 90 s, 2700 frames, are allowed for the end, then one more second before the record
		// and the loser screen are checked.
		WaitFor(() => globals.END_GAME, 90);
		Host.Run(1);
		Assert.True(globals.planetHits > 0);
		Assert.Contains(Host.Log, line => line == "mobileIntegration: setRecordMobile 1 1 " + globals.finishTime);
		Assert.Contains(Host.Screen, e => e.Texture == "Textures/7_level_lose_endless_warrior_bg");
		NoExceptions();
	}

	[Fact]
	public void WizardGameClearsTheLevelWhenTheSunExplodes()
	{
		PlayerPrefs.SetInt("2_best_level", 1);
		ModeMenu(2);
		Press("Buttons/3_wizard_adventure_btn");
		PressLevel(2);
		Assert.Equal("play_kill", Scene);
		Globals globals = Find<Globals>("globals");
		// Each check slides every unthrown planet 8 pixels toward the sun; Slide runs three frames
		// of its own, which the 90 s bound does not count, so more game time can pass.
		WaitFor(() =>
		{
			foreach (GameObject planet in GameObject.FindGameObjectsWithTag("Respawn"))
				if (!planet.GetComponent<Gravitable>().isThrown)
				{
					Vector3 toSun = (GameObject.Find("Sun").transform.position - planet.transform.position).normalized * 8;
					Slide(planet, toSun.x, toSun.y);
				}
			return Scene == "end_level";
		}, 90);
		Assert.Equal(2, PlayerPrefs.GetInt("2_best_level"));
		// Worked total: no items, no hits and 26 s played give 5000 + (int)Sqrt(64) * 150 = 6200;
		// the square root is cut to an integer before the 150.
		int total = 5000 + globals.itemPoints * 250 + globals.planetHits * 100 + (int)Mathf.Sqrt(90 - globals.playedTime) * 150;
		Host.Frame();
		Assert.Contains("TOTAL:    " + total, Text);
		Assert.Equal(total, PlayerPrefs.GetInt("2high_score_2"));
		NoExceptions();
	}

	[Fact]
	public void TutorialGivesTimedHintsAndPlacesThePowerUps()
	{
		mobileIntegration.SavePayStateOK();
		ModeMenu(1);
		Press("Buttons/3_warrior_endless_btn");
		Assert.Equal("tutorial", Scene);
		Assert.Contains("Welcome to Mayan Prophecy!", Text);
		Assert.Equal(1, PlayerPrefs.GetInt("AlreadyPlayedTutorial"));
		Host.Run(2);
		Assert.Contains("Tilt your phone to move the sun", Text);
		WaitFor(() => Time.timeSinceLevelLoad >= 45.1f, 60);
		Assert.Equal(-200, GameObject.Find("shield").transform.position.y);
		Assert.Equal(200, GameObject.Find("cocos").transform.position.y);
		NoExceptions();
	}

	[Fact]
	public void LevelResultScoresTheWarriorsLevelAndSavesIt()
	{
		ModeMenu(1);
		// EndedGame's globals carry a disabled script and survive the load through
		// DontDestroyOnLoad; end_level then removes them, as the null Find below shows.
		Globals globals = EndedGame();
		globals.level = 3;
		globals.itemPoints = 2;
		globals.planetHits = 4;
		globals.destroyedPlanets = 5;
		Host.LoadLevel("end_level");
		// Worked total: 5000 + 2 * 250 - 4 * 100 + 5 * 150 = 5850, so for the warrior each planet
		// hit costs 100 and each destroyed planet adds 150.
		Assert.Contains("TOTAL:    " + (5000 + 2 * 250 - 4 * 100 + 5 * 150), Text);
		Assert.Equal(5850, PlayerPrefs.GetInt("1high_score_3"));
		Assert.Contains("mobileIntegration: setRecordMobile 1 2 5850", Host.Log);
		Assert.Contains("mobileIntegration: saveCloudDataGames", Host.Log);
		Assert.Null(GameObject.Find("globals"));
		Press("Buttons/7_level_cleared_continue_btn");
		Assert.Equal("levels", Scene);
		NoExceptions();
	}

	[Fact]
	public void HighScoresLoadTheTablesAndSendTheAdventureTotal()
	{
		PlayerPrefs.SetString("player_name", "Tester");
		PlayerPrefs.SetInt("1_best_level", 1);
		PlayerPrefs.SetInt("1high_score_1", 5000);
		string url = Statics.url;
		// Pointing Statics.url at a missing path makes the table load fail; it is restored right
		// after the run, since this static survives Host.Reset and the later steps need the
		// working server.
		Statics.url = url + "down/";
		Start("records");
		Host.Run(0.5f);
		Statics.url = url;
		Assert.DoesNotContain("Loading", Text);
		Assert.Equal(0, PlayerPrefs.GetInt("1_last_send_score"));
		Start("records");
		Host.Run(0.5f);
		Press("Textures/8_highscores_btn_endless");
		Assert.Matches("^[0-9]+\\. 5000$", Host.Screen.Last(e => e.Kind == "label").Text);
		Assert.Equal(5000, PlayerPrefs.GetInt("1_last_send_score"));
		Start("records");
		Host.Run(0.5f);
		Press("Textures/8_highscores_btn_endless");
		Assert.Contains(" Tester", Text);
		NoExceptions();
		Press(1);
		Assert.Equal("mode_menu", Scene);
	}

	[Fact]
	public void CreditsSlideInOneAfterAnother()
	{
		Start("credits");
		Host.Run(1);
		Assert.Contains("a RenmeTra online production", Text);
		Host.Run(6);
		Assert.Contains("Game Design:", Text);
		Press("Buttons/3_wizard_back_btn");
		Assert.Equal("pre_main", Scene);
		NoExceptions();
	}

	[Fact]
	public void OptionsCycleTheControlAndGoBackToMain()
	{
		Start("options");
		Assert.Contains("Accelerometer control", Text);
		Press(1);
		Assert.Equal("touch", PlayerPrefs.GetString("control", ""));
		Assert.Contains("Sun goes to your finger", Text);
		Press(2);
		Assert.Equal("entrance_trailer", Scene);
		NoExceptions();
	}

	[Fact]
	public void ComicGoesStraightToTheGame()
	{
		Start("comic");
		// One frame loads the level the comic scene asks for; Run(1) then plays 30 frames of the
		// game so that any exception reaches the log.
		Host.Frame();
		Assert.Equal("test", Scene);
		Host.Run(1);
		NoExceptions();
	}
}
