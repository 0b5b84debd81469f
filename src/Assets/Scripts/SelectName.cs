/*
 * Shows a screen that invites the player to sign in to the game services, then moves on to the
 * menus. CustomStart loads assets and, through load_level, leaves at once when player_name is
 * non-empty. Otherwise it lays out the buttons, tracks the page and shows an ad. Each of the four
 * icon buttons only starts sign-in. Update polls the login state every frame, so a successful
 * sign-in is what saves the name and avatar and jumps to mode_menu. The no button saves a default
 * name instead.
 */
using UnityEngine;

[System.Serializable]
public class SelectName : DefaultGUI
{
	GUIStyle inputStyleWay;
	Texture background;
	Texture tex_yes;
	Texture tex_no;
	Texture tex_achievements;
	Texture tex_leaderboards;
	Texture tex_games;

	Globals globals;
	Campaign campaign;
	string player_name;

	Rect rect_full;
	Rect rect_button_yes;
	Rect rect_button_no;
	Rect rect_text;
	Rect rect_text2;
	Rect rect_leaderboards;
	Rect rect_achievements;
	Rect rect_games;
	bool showGameCenter;
	
	public SelectName()
	{
		 player_name = string.Empty;
	}

	public override void CustomStart()
	{
		GameObject globalsObject = GameObject.Find("globals");
		if(globalsObject) globals = (Globals)GameObject.Find("globals").GetComponent("Globals");

		GameObject campaignObject = GameObject.Find("campaign");
		if(campaignObject) campaign =(Campaign)campaignObject.GetComponent("Campaign");

		inputStyleWay = new GUIStyle();
		inputStyleWay.alignment = TextAnchor.MiddleCenter;
		inputStyleWay.normal.textColor = Color.white;
		inputStyleWay.font = (Font)Resources.Load("Fonts/foptitles_36");

		background = (Texture)Resources.Load("Textures/7_level_result_bg_warrior");
		tex_yes = (Texture)Resources.Load("Buttons/1_home_ok_btn");
		tex_no = (Texture)Resources.Load("Buttons/1_home_no_btn");
		tex_achievements = (Texture)Resources.Load("Buttons/games_achievements_green");
		tex_leaderboards = (Texture)Resources.Load("Buttons/games_leaderboards_green");
		tex_games = (Texture)Resources.Load("Buttons/games_controller_green");

		// Holds the background width scaled to fill the screen height, then centres it
		// horizontally. For example, a 1024x768 image on a 1280x720 screen becomes 960 wide at x =
		// 160.
		float back_height = Screen.height*background.width / background.height;
		rect_full = new Rect(-(back_height-Screen.width)/2,0,back_height,Screen.height); 

		// When load_level has already started a scene jump, returning here skips the layout, page
		// tracking and ad.
		if(load_level()) return;

		// An empty string comes back when no name has been saved yet.
		player_name = PlayerPrefs.GetString("player_name", string.Empty);
		rect_button_no = new Rect(Screen.width/2 - ((sProp*175)), 575*sProp, sProp*150, sProp*150);
		rect_button_yes = new Rect(Screen.width/2 + 25 , 575*sProp, sProp*150, sProp*150);
		rect_text = new Rect(Screen.width/2-(400 * sProp), sProp*120, sProp*800, sProp*100);
		rect_text2 = new Rect(Screen.width/2-(400 * sProp), sProp*460, sProp*800, sProp*100);
		rect_achievements = new Rect(Screen.width/2 - ((sProp*230)), 325*sProp, sProp*110, sProp*162);
		rect_leaderboards = new Rect(Screen.width/2 + sProp*120, 340*sProp, sProp*153, sProp*120);
		rect_games = new Rect(Screen.width/2 - sProp*75, 350*sProp, sProp*150, sProp*106);
		
		mobileIntegration.trackPageView(Application.loadedLevelName);

		mobileIntegration.showAd();
	}

	public override void Update()
	{
		if(Application.platform == RuntimePlatform.Android)
			if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Home))
			{
				jumpScene("pre_main");
				// Returning stops the login check below from issuing a second jumpScene in the
				// same frame.
				return;
			}

		// This poll is the only place that leaves the screen after sign-in. The buttons below just
		// call signInGames and never wait for its outcome.
		if(mobileIntegration.isLoggedGames())
		{
			player_name = mobileIntegration.getShowNameGame();
			string image = mobileIntegration.getAvatarUrlGame(false);
			// The name is saved under the same key that CustomStart reads back, together with the
			// avatar url.
			PlayerPrefs.SetString("player_name", player_name);
			PlayerPrefs.SetString("player_image", image);
			jumpScene("mode_menu");
		}
	}

	public override void CustomGUI()
	{
		GUI.DrawTexture(rect_full, background, ScaleMode.StretchToFill, true);

		Functions.showLabel(rect_text.x, rect_text.y, rect_text.width, rect_text.height, 50, "Take advantage of the new Google Game Services", Color.yellow);
		Functions.showLabel(rect_text2.x, rect_text2.y, rect_text2.width, rect_text2.height, 22, "These include achievements and leaderboards!");


		menuStyle.normal.background = (Texture2D)tex_yes;
		if(GUI.Button(rect_button_yes, string.Empty, menuStyle))
		{
			if(state_fx) AudioSource.PlayClipAtPoint(clickClip, transform.position);
			// The yes, leaderboards, games and achievements buttons all do the same thing: play
			// the click and start sign-in if not yet logged in.
			if(!mobileIntegration.isLoggedGames())
				mobileIntegration.signInGames();
		}

		menuStyle.normal.background = (Texture2D)tex_leaderboards;
		if(GUI.Button(rect_leaderboards, string.Empty, menuStyle))
		{
			if(state_fx) AudioSource.PlayClipAtPoint(clickClip, transform.position);
			if(!mobileIntegration.isLoggedGames())
				mobileIntegration.signInGames();
		}

		menuStyle.normal.background = (Texture2D)tex_games;
		if(GUI.Button(rect_games, string.Empty, menuStyle))
		{
			if(state_fx) AudioSource.PlayClipAtPoint(clickClip, transform.position);
			if(!mobileIntegration.isLoggedGames())
				mobileIntegration.signInGames();
		}

		menuStyle.normal.background = (Texture2D)tex_achievements;
		if(GUI.Button(rect_achievements, string.Empty, menuStyle))
		{
			if(state_fx) AudioSource.PlayClipAtPoint(clickClip, transform.position);
			if(!mobileIntegration.isLoggedGames())
				mobileIntegration.signInGames();
		}

		menuStyle.normal.background = (Texture2D)tex_no;
		if(GUI.Button(rect_button_no, string.Empty, menuStyle))
		{
			if(state_fx) AudioSource.PlayClipAtPoint(clickClip, transform.position);
			// Stores a fixed name under the same key used for signed-in players, then leaves by
			// the same campaign rule as load_level.
			PlayerPrefs.SetString("player_name", "Shy player");
			if(campaign != null && campaign.LEVEL != 0)
				jumpScene("mode_menu");
			else
				jumpScene("pre_main");
		}
	}

	/// <summary>
	/// Jumps to mode_menu or pre_main by the campaign LEVEL rule and returns true when player_name
	/// is non-empty. It returns false with no jump when player_name is empty.
	/// </summary>
	public virtual bool load_level()
	{
		if(player_name != string.Empty)
		{
			if(campaign != null && campaign.LEVEL != 0)
				jumpScene("mode_menu");
			else
				jumpScene("pre_main");
			return true;
		}
		else return false;
	}

}
