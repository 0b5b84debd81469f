/*
 * Draws a promo code entry screen over a background scaled to the screen height, sends the typed
 * code to a web endpoint and unlocks the paid state when the server answers 1. CustomStart must
 * run first: it loads the textures and font and computes every rectangle that CustomGUI uses on
 * each GUI pass. CustomGUI starts loadPromoCodeAsync from the yes button. The coroutine talks back
 * to the drawing code only through error and show_loading.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PromoCode : DefaultGUI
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
	Rect rect_input;
	Rect rect_error;
	/// <summary>
	/// 0 shows no message and 1 shows the invalid code label. It is reset to 0 at the start of each
	/// request.
	/// </summary>
	int error = 0;

	bool showGameCenter;
	
	public PromoCode()
	{
		 player_name = string.Empty;
	}

	public override void CustomStart()
	{
		GameObject gg = GameObject.Find("globals");
		if(gg) globals = (Globals)GameObject.Find("globals").GetComponent("Globals");

		GameObject name = GameObject.Find("campaign");
		if(name) campaign =(Campaign)name.GetComponent("Campaign");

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

		// Holds the background width scaled to fill the screen height. For example, with a
		// 1024x768 background on a 1280x720 screen, 720*1024/768 = 960, so x = -(960-1280)/2 = 160
		// and the image is centred.
		float back_height = Screen.height*background.width / background.height;
		rect_full = new Rect(-(back_height-Screen.width)/2,0,back_height,Screen.height); 

		player_name = "code";
		rect_button_no = new Rect(Screen.width/2 - ((sProp*175)), 525*sProp, sProp*150, sProp*150);
		rect_button_yes = new Rect(Screen.width/2 + 25 , 525*sProp, sProp*150, sProp*150);
		rect_text = new Rect(Screen.width/2-(400 * sProp), sProp*120, sProp*800, sProp*100);
		rect_text2 = new Rect(Screen.width/2-(400 * sProp), sProp*460, sProp*800, sProp*100);
		rect_achievements = new Rect(Screen.width/2 - ((sProp*230)), 325*sProp, sProp*110, sProp*162);
		rect_leaderboards = new Rect(Screen.width/2 + sProp*120, 340*sProp, sProp*153, sProp*120);
		rect_games = new Rect(Screen.width/2 - sProp*75, 350*sProp, sProp*150, sProp*106);
		rect_input = new Rect(Screen.width/2 - 300*sProp, Screen.height/2, sProp*600, sProp*100);

		rect_error = new Rect(Screen.width/2-(400 * sProp), Screen.height-(100*sProp), sProp*800, sProp*100);
		
		mobileIntegration.trackPageView(Application.loadedLevelName);
	}

	public override void Update()
	{
		if(Application.platform == RuntimePlatform.Android)
			if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Home))
				jumpScene("pre_main");
	}

	public override void CustomGUI()
	{
		GUI.DrawTexture(rect_full, background, ScaleMode.StretchToFill, true);

		Functions.showLabel(rect_text.x, rect_text.y, rect_text.width, rect_text.height, 50, "Use your promo code to unlock the full game!", Color.yellow);

		// menuStyle is shared by both buttons, so its background is swapped just before each
		// button to draw that button's own texture.
		menuStyle.normal.background = (Texture2D)tex_yes;
		if(GUI.Button(rect_button_yes, string.Empty, menuStyle))
		{
			// show_loading stays true while a request is in flight, so repeated taps don't start a
			// second coroutine.
			if(!show_loading)
				StartCoroutine(loadPromoCodeAsync());
		}

		menuStyle.normal.background = (Texture2D)tex_no;
		if(GUI.Button(rect_button_no, string.Empty, menuStyle))
		{
			if(state_fx) AudioSource.PlayClipAtPoint(clickClip, transform.position);
			// Goes back to mode_menu only when a campaign object exists with a nonzero LEVEL;
			// otherwise it goes to pre_main.
			if(campaign != null && campaign.LEVEL != 0)
				jumpScene("mode_menu");
			else
				jumpScene("pre_main");
		}

		GUI.DrawTexture(rect_input, tex_buy_promo, ScaleMode.StretchToFill, true);
		// The edited text is returned on every GUI pass and must be stored back. Input is capped
		// at 15 characters.
		player_name = GUI.TextField(rect_input, player_name, 15, inputStyleWay);

		if(error == 1)
			Functions.showLabel(rect_error.x, rect_error.y, rect_error.width, rect_error.height, 20, "The promo code is not valid or already been used...", new Color(1,0.1f,0.1f));
	}

	private IEnumerator loadPromoCodeAsync()
	{
		// Clearing error first hides the message from the previous failed attempt while the new
		// request runs.
		error = 0;
		show_loading = true;

		string url = "http://cloudsave.promo-server.example/consume_promo_code.php?game=mayan";
		url += "&code="+WWW.EscapeURL(player_name);

		WWW www = new WWW(url);
		// The coroutine yields each frame until the download finishes, so the GUI stays
		// responsive.
		while(!www.isDone)
			yield return www;

		Debug.Log(www.text);
		// Only a parsed value of 1 counts as success. Any other value sets error to 1.
		int result = UnityScript.Lang.UnityBuiltins.parseInt(www.text);
		// Cleared before the branch so the yes button works again after a rejected code.
		show_loading = false;
		if(result == 1)
		{
			mobileIntegration.SavePayStateOK();

			mobileIntegration.saveCloudDataGames();
			jumpScene("pre_main");
		}
		else error = 1;

	}

}
