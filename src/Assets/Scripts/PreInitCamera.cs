/*
 * Runs the game's opening menu screen. CustomStart keeps only the first object tagged "campaign"
 * and destroys level objects and "globals". It also makes sure one persistent music object exists,
 * loads textures and precomputes rects scaled to the background height. Each GUI pass, CustomGUI
 * draws the share column when it is not fully retracted, then one panel chosen in the order promo,
 * settings, reset confirmation, normal menu. CustomUpdate animates the two slider knobs and the
 * sliding share buttons. The settings flags state_music and state_fx change only when a knob
 * reaches the end of its track. From the third launch on, a coroutine fetches a cross-promotion
 * banner into static fields and shows it once its image has downloaded.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class PreInitCamera : DefaultGUI {
	private Texture background;
	private Texture menu_background;
	private Rect rect_full;
	private Rect rect_menu;
	private GUIStyle buttonstyle;
	/// <summary>
	/// Panel flags; CustomGUI gives show_promo priority, then show_settings, then show_sure.
	/// </summary>
	private bool show_settings;
	private bool show_share;
	private bool show_sure;
	private GameObject campaign;
	private Campaign campaignScript;

	private Texture tex_facebook;
	private Texture tex_twitter;
	private Texture tex_gplus;
	
	private Rect rect_button_close_share;
	private Rect rect_button_facebook;
	private Rect rect_button_twitter;
	private Rect rect_button_gplus;
	
	private Rect rect_ok_promo;
	private Rect rect_no_promo;
	
	private Texture tex_settings;
	private Texture tex_info;
	private Texture tex_sure;
	private Texture tex_share;
	private Texture tex_gamecenter;
	private Texture tex_gameandroid;
	private Texture tex_achievements;
	private Texture btn_disconnect;
	private Texture tex_close;
	private Texture tex_intro;
	private Texture tex_del_name;
	private Texture tex_back_promo;
	private Texture tex_yes_promo;
	private Texture tex_no_promo;

	private Rect rect_arrow1;
	private Rect rect_arrow2;
	private Texture tex_arrow1;
	private Texture tex_arrow2;
	
	private Rect rect_intro;
	private Rect rect_vol1;
	private Rect rect_vol2;
	private Texture tex_vol;
	private Rect rect_control;
	private Rect rect_control_up;
	private Rect rect_control_down;
	private Rect rect_more_games;
	private Rect rect_clear_data;
	private Rect rect_close;
	private Rect rect_yes;
	private Rect rect_no;
	private Rect rect_disconnect;
	private Rect rect_welcome;
	private Rect rect_del_name;
	
	private Rect rectTextBanner;
	private Texture txtBanner;
	private Rect rectBanner;

	/// <summary>
	/// Resting x of each arrow; drawArrows adds or subtracts despArrow from these every pass.
	/// </summary>
	private int arrow1_basex;
	private int arrow2_basex;

	public GameObject musicPrefab;
	/// <summary>
	/// Track ends for the music and fx knobs, in screen pixels; CustomUpdate stops a knob once it
	/// passes one of them.
	/// </summary>
	private float min_music;
	private float max_music;
	private float min_fx;
	private float max_fx;
	private string control_mode;
	private string player_name;
	private GameObject musicObject;
	private DefaultGUI.GamesImage playerAvatar = null;

	/// <summary>
	/// True only once the last share button has slid back to its start row, so drawShareMenu keeps
	/// drawing during the closing slide.
	/// </summary>
	private bool share_hidden = true;
	/// <summary>
	/// Pixels per frame the knob moves: +3 slides toward on, -3 toward off, 0 idle.
	/// </summary>
	private float musicStep;
	private	float fxStep;
	private	bool changing_music;
	private	bool changing_fx;

	/// <summary>
	/// Set by drawNormalMenu to the settings button size; CustomUpdate reads h to place the share
	/// rows.
	/// </summary>
	private float w;
	private float h;
	
	/// <summary>
	/// Arrow oscillation: current offset, direction (1 grows, 0 shrinks) and the magnitude that
	/// flips the direction.
	/// </summary>
	private float despArrow;
	private int dirArrow;
	private float maxArrow;
	
	[NonSerialized]
	private static bool firstTime = true;
	
	private bool show_promo;	
	[NonSerialized]
	private static String id_banner = String.Empty;
	[NonSerialized]
	private static String titulo = String.Empty;
	[NonSerialized]
	private static String descripcion = String.Empty;
	
	public override void CustomStart() {
		background = (Texture)Resources.Load("Textures/2_select");
		menu_background = (Texture)Resources.Load("Textures/4_settings");
		tex_sure = (Texture)Resources.Load("Textures/4_settings_reset_user");
		tex_vol = (Texture)Resources.Load("Buttons/4_settings_btn");
		// At least one campaign-tagged object must exist, because index 0 is read and dereferenced
		// below; any extras are destroyed from the end, so the first one found is kept.
		UnityScript.Lang.Array arr_campaign = new UnityScript.Lang.Array(GameObject.FindGameObjectsWithTag("campaign"));
		while (arr_campaign.Count > 1) {
			GameObject objDelete = (GameObject)arr_campaign[arr_campaign.Count - 1];
			Destroy(objDelete);
			arr_campaign.RemoveAt(arr_campaign.Count - 1);
		}
		GameObject[] arr_lvl = GameObject.FindGameObjectsWithTag("level");
		foreach (GameObject oD in arr_lvl) Destroy(oD);
		campaign = arr_campaign[0] as GameObject;
		campaignScript = (Campaign) campaign.GetComponent(typeof(Campaign));
		// Keeps the campaign object across jumpScene calls, so the LEVEL chosen here reaches later
		// scenes.
		DontDestroyOnLoad(campaign);
		GameObject glb = GameObject.Find("globals");
		if (glb != null) Destroy(glb);

		// The music object is looked up under its plain name and its clone name, and it is
		// instantiated from the prefab only if neither exists; either way it persists across
		// scenes.
		musicObject = GameObject.Find("music");
		if (musicObject == null) {
			musicObject = GameObject.Find("music(Clone)");
		}
		if (musicObject == null) {
			musicObject = Instantiate(musicPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			DontDestroyOnLoad(musicObject);
		} else DontDestroyOnLoad(musicObject);

		buttonstyle = new GUIStyle();
		buttonstyle.normal.textColor = Color.white;
		buttonstyle.alignment = TextAnchor.MiddleCenter;

		// The texture is scaled to full screen height with its aspect kept and centred
		// horizontally. The integer product is divided before it becomes float, e.g. screen
		// 800x480 with a 1024x768 texture: tmp = 480*1024/768 = 640, x = -(640-800)/2 = 80.
		float tmp = Screen.height * this.background.width / this.background.height;
		rect_full = new Rect(-(tmp - Screen.width)/2, 0, tmp, Screen.height);
		
		tmp = Screen.height * this.menu_background.width / this.menu_background.height;
		rect_menu = new Rect(-(tmp - Screen.width)/2, 0, tmp, Screen.height);

		// Scale factor from menu-background pixels to screen pixels; parseFloat avoids integer
		// division. All the offsets below, such as 165 and 271, are in background pixels. E.g.
		// height 480 over 768 gives 0.625.
		tmp = UnityBuiltins.parseFloat (Screen.height) / UnityBuiltins.parseFloat (this.menu_background.height);
		rect_vol1 = new Rect(Screen.width/2 - 165*tmp, 271*tmp, tmp * this.tex_vol.width, tmp*this.tex_vol.height);
		rect_vol2 = new Rect(Screen.width/2 + 160*tmp, 271*tmp, tmp * this.tex_vol.width, tmp*this.tex_vol.height);

		// The music knob travels 45 background pixels and the fx knob 56; the knobs start at the
		// off end (the rects above use the min x).
		min_music = Screen.width/2 - 165*tmp;
		max_music = Screen.width/2 - 120*tmp;
		min_fx = Screen.width/2 + 160*tmp;
		max_fx = Screen.width/2 + 216*tmp;
		// Starts an animation toward the stored state, so a saved "on" knob slides from min to max
		// over the first frames; music playback is set immediately.
		changing_music = true;
		if (!state_music) {
			musicStep = -3;
			musicObject.audio.Stop();
		} else {
			musicStep = 3;
			if (!musicObject.audio.isPlaying)
				musicObject.audio.Play();
		}
		changing_fx = true;
		if (!state_fx) fxStep = -3; else fxStep = 3;

		// An empty string means no name has been entered; the control mode defaults to
		// "accelerometer" when no preference is saved.
		player_name = PlayerPrefs.GetString("player_name", String.Empty);
		control_mode = "accelerometer";
		control_mode = PlayerPrefs.GetString("control", control_mode);

		tmp = UnityBuiltins.parseFloat (Screen.height) / UnityBuiltins.parseFloat (this.menu_background.height);
		rect_control = new Rect(Screen.width/2 - 20*tmp, 330*tmp, tmp * 240, tmp*70);
		rect_control_up = new Rect(Screen.width/2 + 220*tmp, 325*tmp, tmp * 90, tmp*90);
		rect_control_down = new Rect(Screen.width/2 - 100*tmp, 325*tmp, tmp * 90, tmp*90);

		tmp = UnityBuiltins.parseFloat (Screen.height) / UnityBuiltins.parseFloat (this.menu_background.height);
		rect_more_games = new Rect(Screen.width/2 - 225*tmp, 490*tmp, tmp * 410, tmp*100);
		rect_clear_data = new Rect(Screen.width/2 - 80*tmp, 400*tmp, tmp * 370, tmp*90);
		rect_close = new Rect(Screen.width/2 + 300*tmp, 60*tmp, tmp * 100, tmp*100);
		rect_disconnect = new Rect(Screen.width/2 + 250*tmp, 560*tmp, tmp*80, tmp*56);
		rect_welcome = new Rect(80*tmp, 10*tmp, tmp*500, tmp*60);
		rect_del_name = new Rect(10*tmp, 10*tmp, tmp*60, tmp*60);

		rect_yes = new Rect(Screen.width/2 - 150*tmp, 330*tmp, tmp * 150, tmp*150);
		rect_no = new Rect(Screen.width/2, 330*tmp, tmp * 150, tmp*150);
		
		tex_close = (Texture)Resources.Load("Buttons/2_close_btn");
		tex_facebook = (Texture)Resources.Load("Buttons/2_select_facebook_btn");
		tex_twitter = (Texture)Resources.Load("Buttons/2_select_twitter_btn");
		tex_gplus = (Texture)Resources.Load("Buttons/2_select_google_btn");
		tex_settings = (Texture)Resources.Load("Buttons/2_select_settings_btn");
		tex_info = (Texture)Resources.Load("Buttons/2_select_settings_btn");
		tex_gamecenter = (Texture)Resources.Load("Buttons/game_center_logo");
		tex_gameandroid = (Texture)Resources.Load("Buttons/btn_g+normal");
		tex_achievements = (Texture)Resources.Load("Buttons/games_achievements_green");
		btn_disconnect = (Texture)Resources.Load("Buttons/games_controller_dark_grey");
		tex_share = (Texture)Resources.Load("Buttons/2_select_share_btn");
		tex_arrow1 = (Texture)Resources.Load("Textures/2_select_arrow_2");
		tex_arrow2 = (Texture)Resources.Load("Textures/2_select_arrow");
		tex_intro = (Texture)Resources.Load("Buttons/1_home_intro_btn");
		tex_del_name = (Texture)Resources.Load("Buttons/2_user_btn");
		tex_back_promo = (Texture)Resources.Load("Textures/button");
		tex_yes_promo = (Texture)Resources.Load("Buttons/1_home_ok_btn");
		tex_no_promo = (Texture)Resources.Load("Buttons/1_home_no_btn");
		
		// These locals shadow the w and h fields. All four share buttons start stacked at the
		// share button's spot (same formula as in drawNormalMenu) and CustomUpdate slides them
		// out.
		float w = this.tex_facebook.width * sProp;
		float h = w;
		rect_button_close_share = new Rect (Screen.width - w*1.1f, h+w*0.2f, w, h);
		rect_button_facebook = new Rect (Screen.width - w*1.1f, h+w*0.2f, w, h);
		rect_button_twitter = new Rect (Screen.width - w*1.1f, h+w*0.2f, w, h);
		rect_button_gplus = new Rect (Screen.width - w*1.1f, h+w*0.2f, w, h);

		// tmp still holds the menu-background scale factor from above.
		rect_ok_promo = new Rect(Screen.width - 200*tmp, 500*tmp, tmp * 150, tmp*150);
		rect_no_promo = new Rect(Screen.width - 380*tmp, 500*tmp, tmp * 150, tmp*150);
		
		rect_intro = new Rect (10*tmp, Screen.height-10*tmp-tmp*tex_intro.height, tmp*tex_intro.width, tmp*tex_intro.height);
		
		// The arrows swing up to 2% of screen width either side of their base x.
		maxArrow = Screen.width*0.02f;
		arrow1_basex = (int)(Screen.width / 2 + 60 * sProp + (sProp * this.tex_arrow1.width));
		rect_arrow1 = new Rect (arrow1_basex, Screen.height/2 - (sProp * 70), sProp * this.tex_arrow1.width, sProp * this.tex_arrow1.height);
		arrow2_basex = (int)(Screen.width / 2 - (75 * sProp));
		rect_arrow2 = new Rect (arrow2_basex, Screen.height/2 - (sProp * 70), sProp * this.tex_arrow2.width, sProp * this.tex_arrow2.height);
		
		// NumExecutions is counted once per process, and the promo fetch starts only from the
		// third launch (num > 2).
		if (PreInitCamera.firstTime) {
			int num = PlayerPrefs.GetInt("NumExecutions", 0);
			num++;
			PlayerPrefs.SetInt("NumExecutions", num);
			PlayerPrefs.Save();
			if (num > 2) StartCoroutine(GetCrossPromotion());

			PreInitCamera.firstTime = false;
		}
		
		// The ad and page-view tracking run on every load of this scene, not just the first.
		mobileIntegration.showAd();
		mobileIntegration.trackPageView(Application.loadedLevelName);

		runImageLoader();
	}
	
	public virtual void runImageLoader() {
		// A non-empty saved image makes drawNormalMenu draw this avatar in place of the rename
		// button at rect_del_name.
		string av = PlayerPrefs.GetString("player_image", String.Empty);
		if (av != String.Empty) this.playerAvatar = new DefaultGUI.GamesImage(this.rect_del_name, av);
	}
	
	public override void CustomGUI() {
		GUI.DrawTexture(this.rect_full, this.background);
		
		menuStyle.alignment = TextAnchor.MiddleCenter;
		
		// The share column is drawn before the panel, so the panel drawn afterwards paints over
		// it.
		if (!this.share_hidden)
			this.drawShareMenu();
		
		if (this.show_promo)
			this.drawCrossPromotion();
		else if (this.show_settings)
			this.drawSettingsMenu();
		else if (this.show_sure)
			this.drawSureMenu();
		else
			this.drawNormalMenu();
	}

	public override void CustomUpdate() {
		if (changing_music) {
			// The knob moves 3 px per frame until it passes the bound, so it can overshoot by up
			// to 3 px. Only then is the state flag committed and the animation stopped. E.g. min
			// 296.875 and max 325 take 10 frames.
			if (musicStep > 0) {
				if (rect_vol1.x < max_music ) {
					rect_vol1.x += musicStep;
				} else {
					changing_music = false;
					state_music = true;
					musicStep = 0;
				}
			} else if (musicStep < 0) {
				if (rect_vol1.x > min_music) {
					rect_vol1.x += musicStep;
				} else {
					changing_music = false;
					state_music = false;
					musicStep = 0;
				}
			}
		}

		if (changing_fx) {
			if (fxStep > 0) {
				if (rect_vol2.x < max_fx ) {
					rect_vol2.x += fxStep;
				} else {
					changing_fx = false;
					state_fx = true;
					fxStep = 0;
				}
			} else if (fxStep < 0) {
				if (rect_vol2.x > min_fx) {
					rect_vol2.x += fxStep;
				} else {
					changing_fx = false;
					state_fx = false;
					fxStep = 0;
				}
			}
		}

		// The locals shadow the fields; h here is the field this.h (the settings button size from
		// drawNormalMenu) plus a gap, i.e. the share button's row.
		float w;
		float h;
		if (show_share) {
			share_hidden = false;
			w = rect_button_close_share.width;
			h = this.h+w*0.2f;
			// Opening moves each button down 5*sProp per frame to rows 2h, 3h and 4h and snaps it
			// to the exact row once reached.
			if (rect_button_facebook.y < 2*h)
				rect_button_facebook.y += 5*sProp;
			else
				rect_button_facebook.y = 2*h;
			if (rect_button_twitter.y < 3*h)
				rect_button_twitter.y += 5*sProp;
			else
				rect_button_twitter.y = 3*h;
			if (rect_button_gplus.y < 4*h)
				rect_button_gplus.y += 5*sProp;
			else
				rect_button_gplus.y = 4*h;
		} else {
			w = rect_button_close_share.width;
			h = this.h+w*0.2f;
			// Closing slides all three back to row h; only gplus, which has the farthest to go,
			// sets share_hidden when it arrives.
			if (rect_button_facebook.y > h)
				rect_button_facebook.y -= 5*sProp;
			else
				rect_button_facebook.y = h;
			if (rect_button_twitter.y > h)
				rect_button_twitter.y -= 5*sProp;
			else
				rect_button_twitter.y = h;
			if (rect_button_gplus.y > h)
				rect_button_gplus.y -= 5*sProp;
			else {
				rect_button_gplus.y = h;
				share_hidden = true;
			}
		}
		// The Android back key stops tracking and quits the application.
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.GetKeyUp(KeyCode.Escape)) {
				mobileIntegration.trackStop();
				Application.Quit();
			}
		}
	}
	
	public virtual void drawNormalMenu() {
		
		w = Screen.width * 0.4f;
		h = Screen.height * 0.55f;
		
		// The left and right halves each pick a campaign side, restore normal time scale and go to
		// name entry if no name is stored, else to the mode menu. They read PlayerPrefs directly,
		// not player_name.
		if (GUI.Button(new Rect(Screen.width *0.1f, Screen.height*0.33f, w, h), String.Empty, menuStyle)) {
			if (state_fx) AudioSource.PlayClipAtPoint(this.clickClip, transform.position);
			Time.timeScale = 1;
			campaignScript.LEVEL = Campaign.GOOD;
			if (PlayerPrefs.GetString("player_name", String.Empty) == String.Empty)
				jumpScene("select_name");
			else
				jumpScene("mode_menu");
		}
		if (GUI.Button(new Rect(Screen.width *0.5f, Screen.height*  0.33f, w, h), String.Empty, menuStyle)) {
			if (state_fx) AudioSource.PlayClipAtPoint(this.clickClip, transform.position);
			Time.timeScale = 1;
			campaignScript.LEVEL = Campaign.BAD;
			if (PlayerPrefs.GetString("player_name", String.Empty) == String.Empty)
				jumpScene("select_name");
			else
				jumpScene("mode_menu");
		}
		
		// The w and h fields now hold the settings button size, which CustomUpdate uses for the
		// share rows. menuStyle is shared, so its background is swapped before each button.
		w = this.tex_settings.width * sProp;
		h = w;
		this.menuStyle.normal.background = (Texture2D)this.tex_settings;
		if (GUI.Button(new Rect (Screen.width - w*1.1f, w*0.1f, w, h), String.Empty, menuStyle)) {
			if (state_fx) AudioSource.PlayClipAtPoint(this.clickClip, transform.position);
			show_settings = !show_settings;
			show_share = false;
		}
		
		// The share button is hidden while the share column is open; that column's close button
		// sits at the same rect.
		if (!show_share) {
			this.menuStyle.normal.background = (Texture2D)this.tex_share;
			if (GUI.Button(new Rect (Screen.width - w*1.1f, h+w*0.2f, w, h), String.Empty, menuStyle)) {
				if (state_fx) AudioSource.PlayClipAtPoint(this.clickClip, transform.position);
				show_share = !show_share;
				show_settings = false;
			}
		}
		
		// Shows sign-in while logged out and achievements while logged in; both are sized from
		// rect_del_name.
		if (!mobileIntegration.isLoggedGames()) {
			this.menuStyle.normal.background = (Texture2D)this.tex_gameandroid;
			if (GUI.Button(new Rect (Screen.width - this.rect_del_name.width*2, Screen.height - this.rect_del_name.height*2, this.rect_del_name.width*1.5f, this.rect_del_name.height*1.5f), String.Empty, this.menuStyle))
				mobileIntegration.signInGames();
		} else {
			this.menuStyle.normal.background = (Texture2D)this.tex_achievements;
			if (GUI.Button(new Rect (Screen.width - this.rect_del_name.width*2, Screen.height - this.rect_del_name.height*2, this.rect_del_name.width*1.1f, this.rect_del_name.height*1.5f), String.Empty, this.menuStyle))
				mobileIntegration.showAchievementsGames();
		}
		
		this.menuStyle.normal.background = (Texture2D)this.tex_intro;
		if (GUI.Button(this.rect_intro, String.Empty, this.menuStyle)) {
			if (state_fx) AudioSource.PlayClipAtPoint(this.clickClip, transform.position);
			jumpScene("Trailer");
		}

		if (player_name != String.Empty) {
			Functions.default_anchor = TextAnchor.MiddleLeft;
			Functions.showLabel(rect_welcome.x, rect_welcome.y, rect_welcome.width, rect_welcome.height, 25, "Hi, "+player_name);
			this.menuStyle.normal.background = (Texture2D)this.tex_del_name;
			// With an avatar loaded, the rename button is not drawn, so renaming is only reachable
			// when there is no avatar.
			if (this.playerAvatar != null)
				this.playerAvatar.draw();
			else
				if (GUI.Button(this.rect_del_name, String.Empty, this.menuStyle)) {
					if (state_fx) AudioSource.PlayClipAtPoint(this.clickClip, transform.position);
					this.jumpScene("select_name");
				}
		}
		
		// Cleared so the two large buttons, drawn first next frame, have no background.
		this.menuStyle.normal.background = null;
		
		this.drawArrows();
	}
	
	public virtual void drawSettingsMenu() {
		GUI.DrawTexture(this.rect_menu, this.menu_background);

		this.buttonstyle.normal.background = null;
		// Closing settings clears every panel flag, returning to the normal menu.
		if (GUI.Button(this.rect_close, String.Empty, this.buttonstyle)) {
			if (state_fx) AudioSource.PlayClipAtPoint(this.clickClip, transform.position);
			show_settings = false;
			show_share = false;
			show_sure = false;
		}

		this.buttonstyle.normal.background = (Texture2D)this.tex_vol;
		// A click only starts the slide; state_music flips in CustomUpdate when the knob reaches
		// its end.
		if (GUI.Button(this.rect_vol1, String.Empty, this.buttonstyle)) {
			if (state_fx) AudioSource.PlayClipAtPoint(this.slideClip, transform.position);
			switchAudio();
		}

		this.buttonstyle.normal.background = (Texture2D)this.tex_vol;
		if (GUI.Button(this.rect_vol2, String.Empty, this.buttonstyle)) {
			if (state_fx) AudioSource.PlayClipAtPoint(this.slideClip, transform.position);
			switchFx();
		}

		this.buttonstyle.normal.background = null;
		Functions.showLabel(this.rect_control.x, this.rect_control.y, this.rect_control.width, this.rect_control.height, 20, control_mode);
		// The up and down arrows cycle control_mode in opposite directions through switchControl.
		if (GUI.Button(this.rect_control_up, String.Empty, this.buttonstyle)) {
			if (state_fx) AudioSource.PlayClipAtPoint(this.clickClip, transform.position);
			switchControl(true);
		}

		if (GUI.Button(this.rect_control_down, String.Empty, this.buttonstyle)) {
			if (state_fx) AudioSource.PlayClipAtPoint(this.clickClip, transform.position);
			switchControl(false);
		}

		if (GUI.Button(this.rect_more_games, String.Empty, this.buttonstyle)) {
			if (state_fx) AudioSource.PlayClipAtPoint(this.clickClip, transform.position);
			Application.OpenURL("market://search?q=pub:Example+Studio");
		}
		
		// Opens the reset confirmation in place of settings.
		if (GUI.Button(this.rect_clear_data, String.Empty, this.buttonstyle)) {
			if (state_fx) AudioSource.PlayClipAtPoint(this.clickClip, transform.position);
			show_sure = true;
			show_settings = false;
			show_share = false;
		}

		if (mobileIntegration.isLoggedGames()) {
			this.buttonstyle.normal.background = (Texture2D)this.btn_disconnect;
			// Signing out also clears the stored name and image, both in PlayerPrefs and in
			// memory, so the greeting and avatar disappear.
			if (GUI.Button(this.rect_disconnect, String.Empty, this.buttonstyle)) {
				if (state_fx) AudioSource.PlayClipAtPoint(this.clickClip, transform.position);
				mobileIntegration.signOutGames();
				PlayerPrefs.SetString("player_name", String.Empty);
				PlayerPrefs.SetString("player_image", String.Empty);
				player_name = String.Empty;
				playerAvatar = null;
			}
		}
	}
	
	public virtual void drawShareMenu() {
		this.buttonstyle.normal.background = (Texture2D)this.tex_facebook;
		if (GUI.Button(rect_button_facebook, String.Empty, this.buttonstyle)) {
			if (state_fx) AudioSource.PlayClipAtPoint(this.clickClip, transform.position);
			Application.OpenURL("http://www.facebook.com/examplegameofficial");
		}
		this.buttonstyle.normal.background = (Texture2D)this.tex_twitter;
		if (GUI.Button(rect_button_twitter, String.Empty, this.buttonstyle)) {
			if (state_fx) AudioSource.PlayClipAtPoint(this.clickClip, transform.position);
			Application.OpenURL("http://www.twitter.com/Example_Game");
		}
		this.buttonstyle.normal.background = (Texture2D)this.tex_gplus;
		if (GUI.Button(rect_button_gplus, String.Empty, this.buttonstyle)) {
			if (state_fx) AudioSource.PlayClipAtPoint(this.clickClip, transform.position);
			Application.OpenURL("https://plus.google.com/000000000000000000000/posts");
		}
		this.buttonstyle.normal.background = (Texture2D)this.tex_close;
		// Clearing show_share lets CustomUpdate slide the buttons back; drawing continues until
		// share_hidden is set.
		if (GUI.Button(rect_button_close_share, String.Empty, this.buttonstyle)) {
			if (state_fx) AudioSource.PlayClipAtPoint(this.clickClip, transform.position);
			show_settings = false;
			show_share = false;
			show_sure = false;
		}
	}

	public virtual void drawSureMenu() {
		GUI.DrawTexture(this.rect_menu, this.tex_sure);

		this.buttonstyle.normal.background = null;
		if (GUI.Button(this.rect_yes, String.Empty, this.buttonstyle)) {
			if (state_fx) AudioSource.PlayClipAtPoint(this.clickClip, transform.position);
			// Removes every preference, including NumExecutions, the CrossPromoShown keys and
			// audio/control settings, then reloads pre_main. The static firstTime stays false, so
			// the counter does not restart until the next launch.
			PlayerPrefs.DeleteAll();
			show_settings = false;
			show_share = false;
			show_sure = false;
			jumpScene("pre_main");
		}
		
		this.buttonstyle.normal.background = null;
		if (GUI.Button(this.rect_no, String.Empty, this.buttonstyle)) {
			if (state_fx) AudioSource.PlayClipAtPoint(this.clickClip, transform.position);
			// Declining returns to settings, not the normal menu.
			show_settings = true;
			show_share = false;
			show_sure = false;
		}
	}
	
	public virtual void drawArrows() {
		// dirArrow starts at 0, so the offset first grows negative. Past maxArrow in either sign,
		// (dir+1)%2 flips it between 0 and 1. E.g. at 800 px width maxArrow is 16: the offset
		// reaches -17, flips, climbs to 17, flips. The arrows move in opposite directions.
		if (dirArrow == 1) despArrow += 1;
		else despArrow -= 1;
		
		if (Mathf.Abs(despArrow) > maxArrow)
			dirArrow = ((dirArrow + 1) % 2);
		
		rect_arrow1.x = arrow1_basex + despArrow;
		GUI.DrawTexture(this.rect_arrow1, this.tex_arrow1);
		rect_arrow2.x = arrow2_basex - despArrow;
		GUI.DrawTexture(this.rect_arrow2, this.tex_arrow2);
	}
	
	/// <summary>
	/// Music stops or starts immediately and the preference is saved as 0 or 1. state_music keeps
	/// its old value until the slide ends, so clicks during a slide repeat the same direction.
	/// </summary>
	private void switchAudio() {
		changing_music = true;
		if (state_music) {
			musicStep = -3;
			musicObject.audio.Stop();
			PlayerPrefs.SetInt("GameAudio", 0);
		} else {
			musicStep = 3;
			if (!musicObject.audio.isPlaying)
				musicObject.audio.Play();
			PlayerPrefs.SetInt("GameAudio", 1);
		}
	}
	
	private void switchFx() {
		changing_fx = true;
		if (state_fx) {
			fxStep = -3;
			PlayerPrefs.SetInt("GameFx", 0);
		} else {
			fxStep = 3;
			PlayerPrefs.SetInt("GameFx", 1);
		}
		
	}
	
	/// <summary>
	/// Up cycles touch, joystick, accelerometer; down runs the reverse. Any other stored value is
	/// left unchanged and not saved.
	/// </summary>
	private void switchControl(bool type) {
		if (control_mode == "touch") {
			if (type) control_mode = "joystick";
			else control_mode = "accelerometer";
			PlayerPrefs.SetString("control", control_mode);
		} else if (control_mode == "joystick") {
			if (type) control_mode = "accelerometer";
			else control_mode = "touch";
			PlayerPrefs.SetString("control", control_mode);
		} else if (control_mode == "accelerometer") {
			if (type) control_mode = "touch";
			else control_mode = "joystick";
			PlayerPrefs.SetString("control", control_mode);
		}
	}
	
	private void drawCrossPromotion() {
		// Both buttons clear id_banner, so the promo closes and will not reappear this process.
		if (id_banner != String.Empty) {
			// A black tint at 85% alpha turns the background texture into a dimming overlay; the
			// tint is reset to white before the banner so it keeps its colours.
			GUI.color = new Color(0,0,0,0.85f);
			buttonstyle.normal.background = (Texture2D)this.background;
			GUI.Box(this.rect_full, String.Empty, this.buttonstyle);
			
			GUI.color = new Color(1,1,1,1);
			
			if (this.txtBanner != null)
				GUI.DrawTexture(this.rectBanner, this.txtBanner);
			
			Functions.default_anchor = TextAnchor.UpperLeft;
			Functions.showLabel(this.rectTextBanner.x, this.rectTextBanner.y, this.rectTextBanner.width, this.rectTextBanner.height, 28, PreInitCamera.titulo + "\n\n" + PreInitCamera.descripcion);
			buttonstyle.normal.background = (Texture2D)this.tex_yes_promo;
			
			if (GUI.Button (this.rect_ok_promo, String.Empty, this.buttonstyle)) {
				if (state_fx) AudioSource.PlayClipAtPoint(this.clickClip, transform.position);
				// The click request carries the banner id and the lowercase platform name.
				Application.OpenURL("http://promo.example/banner_server.php?id_producto="+23+"&accion=click&id_banner="+PreInitCamera.id_banner+"&platform="+Application.platform.ToString().ToLower());
				PreInitCamera.id_banner = String.Empty;
				show_promo = false;
			}

			buttonstyle.normal.background = (Texture2D)this.tex_no_promo;
			
			if (GUI.Button (this.rect_no_promo, String.Empty, this.buttonstyle)) {
				if (state_fx) AudioSource.PlayClipAtPoint(this.clickClip, transform.position);
				PreInitCamera.id_banner = String.Empty;
				show_promo = false;
			}
		}
	}
	
	public virtual IEnumerator GetCrossPromotion() {
		// The impression request waits for completion, then parses the response as a JSON object.
		WWW www = new WWW ("http://promo.example/banner_server.php?id_producto="+23+"&accion=impresion&platform="+Application.platform.ToString().ToLower());
		yield return www;
		
		string serverOutput = Encoding.UTF8.GetString(www.bytes);
		Hashtable result = (Hashtable)JSONParse.JSONParse(serverOutput);
		// Concatenating with an empty string compares the code as text, so a numeric or string 1
		// both pass.
		if (result != null && result["codigo"] + String.Empty == "1") {
			PreInitCamera.id_banner = result["id_banner"].ToString();
			PreInitCamera.titulo = result["titulo"].ToString();
			PreInitCamera.descripcion = result["descripcion"].ToString();
		
			// A per-banner key ensures each banner id is shown at most once per device; an
			// already-seen banner clears id_banner.
			int showed = PlayerPrefs.GetInt("CrossPromoShown"+PreInitCamera.id_banner, 0);
			if (showed == 0) {
				PlayerPrefs.SetInt("CrossPromoShown"+PreInitCamera.id_banner, 1);
				PlayerPrefs.Save();
			} else PreInitCamera.id_banner = String.Empty;
		}
		// The image is only fetched for a banner still pending, and the text rect covers the right
		// half whether or not a banner arrived.
		if (PreInitCamera.id_banner != String.Empty) StartCoroutine(downloadTexture());
		this.rectTextBanner = new Rect(Screen.width/2, Screen.height*0.2f, Screen.width*0.45f, Screen.height*0.6f);
	}
	
	public virtual IEnumerator downloadTexture() {
		WWW www = new WWW ("http://promo.example/images/banners/banner"+PreInitCamera.id_banner+".png");
		
		while (!www.isDone) yield return www;
		// On a download error show_promo stays false, so no promo is shown.
		if (www.error != null) yield break;
		this.txtBanner = www.texture;

		// The banner is 40% of screen width with its aspect kept, vertically centred at 5% from
		// the left. E.g. 800x480 screen with a 600x300 image: w = 320, h = 160, lh = 160.
		float w = Screen.width * 0.4f;
		float h = txtBanner.height*w/txtBanner.width;
		float lh = (Screen.height - h) / 2;
		rectBanner = new Rect(Screen.width*0.05f, lh, w, h);

		this.show_promo = true;
	}
}
