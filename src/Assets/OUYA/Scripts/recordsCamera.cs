/*
 * Shows the online high-score tables for the current side (`campaign.LEVEL`), with one tab for
 * endless-mode times and one for campaign scores. `CustomStart` reads saved scores from
 * `PlayerPrefs`, starts coroutines that fetch both tables and may submit the player's new endless
 * time or campaign total, then loads the textures and layout rectangles. The coroutines fill the
 * `topResponse`, `personalPosition` and `loadedFromServer` fields, and `CustomGUI` reads them each
 * frame. `CustomGUI` picks the view from `state`, and `CustomUpdate` handles drag-and-fling
 * scrolling of the table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class recordsCamera : DefaultGUI
{
	public GUIStyle 									tableStyle;
	public GUISkin 										mySkin;
	public GameObject 									musicPrefab;

	private Texture 									tableBackground;
	private Texture 									tex_adventure;
	private Texture 									tex_endless;
	private Texture 									tex_scroll_bg;
	private Texture 									tex_scroll_th;
	private Globals 									globals;
	private Campaign 									campaign;

	private int											state;
	/// <summary>
	/// `state` values chosen in `CustomGUI`; `state` starts as `NEW_RECORD` only when a "globals"
	/// object exists, otherwise it stays 0.
	/// </summary>
	private int											NEW_RECORD				=		1;
	private int 										VIEW_RECORDS			=		2;
	private int 										VIEW_ERROR				=		3;
	/// <summary>
	/// Never assigned, so it holds 0, the default of `state`, and a state never set also draws the
	/// loading spinner.
	/// </summary>
	private int											WAIT;
	
	private bool										loadedFromServer1;
	private bool										loadedFromServer2;
	private WWW 										www1;
	private WWW 										www2;
	private WWW 										www_send_e;
	private WWW 										www_send_a;

	private UnityScript.Lang.Array 						topResponse_aux;
	private UnityScript.Lang.Array 						topResponse1;
	private UnityScript.Lang.Array 						topResponse2;
	private string 										player_name				= 		string.Empty;
	/// <summary>
	/// Set once either submission has answered, after which the footer shows "position. score"
	/// instead of the bare best score.
	/// </summary>
	private bool										afterSubmission;
	private int											personalPosition;
	private int											personalPosition1;
	private int											personalPosition2;

	private Vector2 									scrollPosition;
	private float										scrollStart;
	private bool										scrolling;
	private float										scroll_speed;
	
	private float										wbut, hbut;
	private Texture										background;
	private Texture 									load_arrow; 
	private Rect										rect_full;
	private Rect										rect_tabs;
	private Rect										rect_close;
	
	private string										bestScore				=		string.Empty;
	private string										bestScore1				=		string.Empty;
	private	string										bestScore2				=		string.Empty;
	private	bool										view_campaign;
	private	int											lastSending;
	private	int											actualRecord;
	private	int											bestLevel;

	public override void CustomStart()
	{
		GameObject globalsObject = GameObject.Find("globals");
		
		if (globalsObject) 
		{
			state = NEW_RECORD;
			globals = GameObject.Find("globals").GetComponent("Globals") as Globals;
			
			globalsObject.audio.Stop();
		}
		
		GameObject campaign_temp = GameObject.Find("campaign");
		if(campaign_temp)	campaign = campaign_temp.GetComponent("Campaign") as Campaign;
		
		GameObject music = GameObject.Find("music");
		if(!music) music = GameObject.Find("music(Clone)");
		
		if(!music) 
		{
			music = Instantiate(musicPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			DontDestroyOnLoad(music);
		}
		else DontDestroyOnLoad(music);
		
		if(state_music && !music.audio.isPlaying)	music.audio.Play();
		
		player_name = PlayerPrefs.GetString("player_name", "player 1");
		// `view_campaign` picks the starting tab; any other `records_view` value opens the endless
		// tab.
		if(campaign.records_view == Campaign.CAMPAIGN) view_campaign = true;
		
		// `lastSending` is the campaign total the server last accepted, stored by
		// `sendRecordCampaign`.
		lastSending = PlayerPrefs.GetInt(campaign.LEVEL + "_last_send_score", 0);
		actualRecord = 0;
		bestLevel = PlayerPrefs.GetInt(campaign.LEVEL + "_best_level", 0);
		// The campaign total sums the saved high score of every level up to the best level
		// reached, e.g. `bestLevel` 2 with scores 100 and 250 gives 350.
		for(int i=1; i<= bestLevel; i++)
		actualRecord = actualRecord + PlayerPrefs.GetInt(campaign.LEVEL + "high_score_" + i, 0);
		// Resubmits only when the total grew since the last accepted send, so a failed send is
		// retried on the next visit.
		if(lastSending < actualRecord)	StartCoroutine(sendRecordCampaign(player_name, actualRecord));
		
		bestScore1 = formatEndTime(PlayerPrefs.GetInt(campaign.LEVEL + "_endless_score", 0));		
		bestScore2 = string.Empty + actualRecord;

		if (checkNetwork()) 
		{
			StartCoroutine(loadRecords());
			StartCoroutine(loadRecordsCampaign());
		}	
		
		// An endless time is submitted only when arriving from a finished run (a "globals" object
		// existed and `level` is negative) and the player name is not blank after removing spaces.
		if(state == NEW_RECORD && player_name.Replace(" ", string.Empty) != string.Empty 
							   && checkNetwork()
							   && globals.level < 0)
				StartCoroutine(sendRecord(player_name, globals.finishTime));
		
        if(campaign.LEVEL == Campaign.GOOD) background = Resources.Load ("Textures/3_warrior") as Texture;
		if(campaign.LEVEL == Campaign.BAD) 	background = Resources.Load ("Textures/3_wizard") as Texture;
						
		tableBackground 	= 	Resources.Load ("Textures/8_highscores_bg") as Texture;
		tex_adventure 		= 	Resources.Load	("Textures/8_highscores_btn_adventure")	as	Texture;
		tex_endless 		= 	Resources.Load	("Textures/8_highscores_btn_endless")	as	Texture;
		tex_scroll_bg 		= 	Resources.Load	("Buttons/8_highscores_scroll_bg")		as	Texture;
		tex_scroll_th 		= 	Resources.Load	("Buttons/8_highscores_scroll_btn")		as	Texture;
		load_arrow 			= 	Resources.Load	("Textures/8_loading_arrow")			as	Texture;
		
		// Scales the background to screen height while keeping its aspect, then centres it: a
		// 2048x1536 texture on a 1280x720 screen gives width 960 and x offset 160.
		float fullWidth = Screen.height * background.width / background.height;
		rect_full = new Rect (-(fullWidth - Screen.width) / 2, 0, fullWidth, Screen.height);
		rect_tabs = new Rect ((Screen.width - (sProp * tex_endless.width)) / 2,  60 * sProp, 
								sProp * tex_endless.width,  sProp * tex_endless.height);
		rect_close = new Rect (Screen.width / 2 + 300 * sProp, 60 * sProp, sProp * 150, sProp * 150);
		
		
		mobileIntegration.showAd();
		mobileIntegration.trackPageView(Application.loadedLevelName);

		// The `globals` component reference is kept; only the carrier object is removed.
		Destroy(globalsObject);
	}

	public override void CustomUpdate()
	{
		// A press records the offset between finger and scroll position, so dragging moves the
		// list by the same distance the pointer moves.
		if (Input.GetMouseButtonDown(0))
		{
			scrolling = true;
			scrollStart = Input.mousePosition.y - scrollPosition.y;
		}

		if (scrolling)
		{
			if (Input.GetMouseButton(0)) 
			{
				float oldY = scrollPosition.y;
				scrollPosition.y = Input.mousePosition.y - scrollStart;

				// The speed, in pixels per second, is kept for the fling after release.
				scroll_speed = (scrollPosition.y-oldY)/Time.deltaTime;	
			}
			else
				scrolling = false;
		}
		else if (Mathf.Abs(scroll_speed) > 0.01f) 
		{
			// After release the speed decays by 10% per frame until it drops to 0.01 or below,
			// then it is zeroed.
			scroll_speed *= 0.9f;
			scrollPosition.y += scroll_speed * Time.deltaTime;
		}
		else 
			scroll_speed = 0;
	}

	public override void CustomGUI()
	{	
		GUI.DrawTexture(rect_full, background, ScaleMode.StretchToFill, true);
        GUI.DrawTexture(rect_full, tableBackground, ScaleMode.StretchToFill, true);
		
		// Clears the shared `menuStyle` background so the close button is invisible over the
		// artwork; the tab button later sets it again.
		menuStyle.normal.background = null;
		if(GUI.Button(rect_close, string.Empty, menuStyle))
		{
			if (state_fx) 	AudioSource.PlayClipAtPoint(clickClip, transform.position);
			jumpScene("mode_menu");
		}		

		if (state == VIEW_ERROR)
		{
			GUILayout.Label(" ", GUILayout.Width(Screen.width / 4), GUILayout.Height(Screen.height / 4));

			GUILayout.BeginHorizontal();
				GUILayout.Label(" ", GUILayout.Width(Screen.width / 3), GUILayout.Height(10));

				if (GUILayout.Button("Connection error", menuStyle, GUILayout.Width(Screen.width / 3), GUILayout.Height(40)))
				{
					if (state_fx) 	AudioSource.PlayClipAtPoint(clickClip, transform.position);
					jumpScene("records");
				}
			GUILayout.EndHorizontal();
		}
		else if (state == VIEW_RECORDS)
		{
			// Points the shared view fields at the selected tab's list, best score and server
			// rank, so the drawing code below serves both tabs.
			if (view_campaign)
			{
				topResponse_aux = topResponse2;
				bestScore = bestScore2; 
				personalPosition = personalPosition2;
			}
			else   
			{
				topResponse_aux = topResponse1;
				bestScore = bestScore1;
				personalPosition = personalPosition1;
			}
		 	
			 // Each tab draws only once its own list has arrived; until then only the backgrounds
			 // and buttons show.
			 if ((view_campaign && loadedFromServer2) || (!view_campaign && loadedFromServer1))
			 {
				GUILayout.Label(string.Empty, GUILayout.Width(sProp * 10), GUILayout.Height(sProp * 290));
								
				GUILayout.BeginHorizontal();
					
					GUILayout.Label(string.Empty, GUILayout.Width(Screen.width / 2 - (sProp * 280)), GUILayout.Height(sProp * 200));
						
					GUILayout.BeginVertical();
					GUI.skin = mySkin;
					
						scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(sProp * 720), GUILayout.Height(sProp * 275));

						for (int i = 0; i < topResponse_aux.length; i++)
							makeText((Hashtable)topResponse_aux[i], i+1);

						GUILayout.EndScrollView();

						// `personalPosition` stays 0 until a submission reply parses as a number,
						// so a rank is shown only after a successful send.
						if (afterSubmission && personalPosition > 0) 
						{
							string positionText = personalPosition + ". "  + bestScore;
							Functions.showLabel(Screen.width / 2 - 300 * sProp, 580 * sProp, 560 * sProp, 80 * sProp, 30, positionText);
						}
						else
							Functions.showLabel(Screen.width / 2 - 300 * sProp, 580 * sProp, 560 * sProp, 80 * sProp, 30, bestScore);
						
					
					GUILayout.EndVertical();
					
				GUILayout.EndHorizontal();
			} 
		}
		
		else if (state == NEW_RECORD || state == WAIT)
		{
			Functions.showLabel(Screen.width / 2 - 250 * sProp, Screen.height / 2 + load_arrow.height * sProp / 2  , 500 * sProp, 100 * sProp, 40, "Loading");
			// Builds a rotation about the screen centre (translate to the centre, rotate
			// `Time.time*500` degrees, translate back), so the loading arrow spins in place.
			Matrix4x4 fully = Matrix4x4.TRS(new Vector3(Screen.width / 2, Screen.height / 2, 0), Quaternion.identity, Vector3.one) * 
				Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(Time.time * 500, new Vector3(0,0,1)), Vector3.one) * 
				Matrix4x4.TRS(new Vector3(-Screen.width / 2, -Screen.height / 2, 0), Quaternion.identity, Vector3.one);

			GUI.matrix = fully;
			GUI.DrawTexture (new Rect (Screen.width / 2 - load_arrow.width * sProp / 2, Screen.height / 2 - load_arrow.height *sProp / 2, 
										load_arrow.width * sProp , load_arrow.height * sProp), 
										load_arrow, ScaleMode.ScaleToFit); 
			// Resets the matrix so the buttons drawn afterwards are not rotated.
			GUI.matrix = Matrix4x4.identity;
		}
		

		
		
		// On Android the back or menu key leaves the screen immediately, skipping the tab button
		// for this frame.
		if (Application.platform == RuntimePlatform.Android) 
		if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Menu))
		{
			jumpScene("pre_main");
			return;
		}
		
		// The single tab button toggles `view_campaign`; its texture changes with the current
		// view.
		if (!view_campaign)
		{
			menuStyle.normal.background = (Texture2D)tex_endless;		
			if(GUI.Button(rect_tabs, string.Empty, menuStyle))
			{
				if (state_fx) 	AudioSource.PlayClipAtPoint(clickClip, transform.position);
				view_campaign = true;
			}
		}
		else
		{
			menuStyle.normal.background = (Texture2D)tex_adventure;	
			if(GUI.Button(rect_tabs, string.Empty, menuStyle))
			{
				if (state_fx) 	AudioSource.PlayClipAtPoint(clickClip, transform.position);
				view_campaign = false;
			}
		}
		
	
	}
	
	//-----------------------------------------------------------------------------------
	//
	//
	//				LOAD_RECORDS FUNCTIONS
	//
	//
	//-----------------------------------------------------------------------------------	
	
	public virtual IEnumerator loadRecords() 
	{	
		loadedFromServer1 = false;
		
		// `loadRecords`: the reply is read as UTF-8 JSON; an empty body gives an empty list. It is
		// the only coroutine that switches `state` to `VIEW_RECORDS`, so the records view waits
		// for the endless table.
		www1 = new WWW(Statics.url + "records.php?type=" + WWW.EscapeURL(campaign.LEVEL + string.Empty));
		yield return www1;
		
		string message = System.Text.Encoding.UTF8.GetString(www1.bytes);
		if(message == string.Empty)	topResponse1 = new UnityScript.Lang.Array();
		else 
		{
			topResponse1 = (JSONParse.JSONParse(message) as UnityScript.Lang.Array);
		}
		state = VIEW_RECORDS;
		loadedFromServer1 = true;
	}
	
	public virtual IEnumerator loadRecordsCampaign() 
	{
			
		// `loadRecordsCampaign`: clears its flag so the campaign tab hides the table while
		// reloading.
		loadedFromServer2 = false;
		
		www2 = new WWW(Statics.url + "records_campaign.php?type=" + WWW.EscapeURL(campaign.LEVEL + string.Empty));
		yield return www2;
		
		string message = System.Text.Encoding.UTF8.GetString(www2.bytes);
		if(message == string.Empty) topResponse2 = new UnityScript.Lang.Array();
		else 						topResponse2 = (JSONParse.JSONParse(message) as UnityScript.Lang.Array);
		
		loadedFromServer2 = true;
	}

	//-----------------------------------------------------------------------------------
	//
	//
	//				SEND_RECORDS FUNCTIONS
	//
	//
	//-----------------------------------------------------------------------------------
	
	public virtual IEnumerator sendRecord(string name, int time)
	{
		// `sendRecord`: submits an endless time. The check value is the Base64 of name, time, side
		// and `Statics.secret_key` concatenated, sent alongside the plain fields.
		mobileIntegration.setRecordMobile (campaign.LEVEL, 1, time);
		
		byte[] encoded = System.Text.Encoding.UTF8.GetBytes(name + time + campaign.LEVEL + Statics.secret_key);
   		string check =  System.Convert.ToBase64String(encoded);
		
		www_send_e = new WWW(Statics.url + "new_record.php?name=" + WWW.EscapeURL(name) + 
												"&time=" + WWW.EscapeURL((time + string.Empty)) +
												"&type=" + WWW.EscapeURL(campaign.LEVEL + string.Empty) + "&check=" + check);

		yield return www_send_e;
		
		// A non-empty reply is taken as the player's rank; text that does not parse sets
		// `personalPosition1` to 0.
		if(System.Text.Encoding.UTF8.GetString(www_send_e.bytes) != string.Empty)
			int.TryParse(System.Text.Encoding.UTF8.GetString(www_send_e.bytes), out personalPosition1);
	
		int b_end = 0;
		
		// For `GOOD` a higher time is better (default 0); for `BAD` a lower time is better
		// (default 99999999). The local best is updated to match.
		if(campaign.LEVEL == Campaign.GOOD)
		{
			b_end = PlayerPrefs.GetInt(campaign.LEVEL + "_endless_score", 0);
			if(b_end < globals.finishTime)
			{
				PlayerPrefs.SetInt(campaign.LEVEL + "_endless_score", globals.finishTime);
				bestScore1 = formatEndTime(globals.finishTime);
			}
		}
		else if(campaign.LEVEL == Campaign.BAD)
		{
			b_end = PlayerPrefs.GetInt(campaign.LEVEL + "_endless_score", 99999999);
			if(b_end > globals.finishTime)
			{
				PlayerPrefs.SetInt(campaign.LEVEL + "_endless_score", globals.finishTime);
				bestScore1 = formatEndTime(globals.finishTime);
			}
		}
		
		// Reloads the endless table only if it had already arrived; a load still running will
		// fetch the table with the new entry anyway.
		if(loadedFromServer1) 	StartCoroutine(loadRecords());
		
		afterSubmission = true;
	}
	
	public virtual IEnumerator sendRecordCampaign(string name, int time)
	{	
		mobileIntegration.setRecordMobile (campaign.LEVEL, 2, time);
		
		byte[] encoded = System.Text.Encoding.UTF8.GetBytes(name + time + campaign.LEVEL + Statics.secret_key);
   		string check =  System.Convert.ToBase64String(encoded);
		
		www_send_a = new WWW(Statics.url + "new_record_campaign.php?name=" + WWW.EscapeURL(name) + 
												"&score=" + WWW.EscapeURL((time + string.Empty)) +
												"&type=" + WWW.EscapeURL(campaign.LEVEL + string.Empty) + "&check=" + check);
		yield return www_send_a;
		
		// `sendRecordCampaign`: the total is stored as sent only when the reply parses as a rank,
		// which is what stops repeat submissions in `CustomStart`.
		if(int.TryParse(System.Text.Encoding.UTF8.GetString(www_send_a.bytes), out personalPosition2))
			PlayerPrefs.SetInt(campaign.LEVEL + "_last_send_score", time);
		
		if(loadedFromServer2) StartCoroutine(loadRecordsCampaign());
		
		afterSubmission = true;
	}
	
	
	/// <summary>
	/// Draws one row: rank, then `node["name"]` and `node["score"]` from a parsed JSON entry. The
	/// shared `tableStyle` alignment is set before each label because the previous row leaves it at
	/// `MiddleLeft`.
	/// </summary>
	public virtual void makeText(Hashtable node, int num)
	{
		GUILayout.BeginHorizontal();

			tableStyle.alignment = TextAnchor.MiddleCenter;
			GUILayout.Label(num + string.Empty, tableStyle, GUILayout.Width(sProp * 60), GUILayout.Height(sProp * 40));
			tableStyle.alignment = TextAnchor.MiddleCenter;
			GUILayout.Label(" " + node["name"], tableStyle, GUILayout.Width(sProp * 300), GUILayout.Height(sProp * 40));
			GUILayout.Label(string.Empty, GUILayout.Width(sProp * 10), GUILayout.Height(sProp * 10));
			
			tableStyle.alignment = TextAnchor.MiddleLeft;
			GUILayout.Label(string.Empty + node["score"], tableStyle, GUILayout.Width(sProp * 280), GUILayout.Height(sProp * 40));
		
		GUILayout.EndHorizontal();
	}
	
	public virtual bool checkNetwork()
	{
		return true;
	}
	
	/// <summary>
	/// Turns a count of days into a calendar label by subtracting whole months from
	/// `Globals.monthDays` in order. For example, with a first entry of 31, a time of 40 becomes
	/// day 10 of the second month. The result is then suffixed with a fixed year.
	/// </summary>
	public virtual string formatEndTime(int time)
	{
		int n=0;
		while(time >= Globals.monthDays[n])
		{
			time = time - Globals.monthDays[n];
			n++;
		}
		
		return (1 + time) + " " + Globals.monthList[n] + " 2012";
	}
}
