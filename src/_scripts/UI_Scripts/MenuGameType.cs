/*
 * Builds the game-type menu for the chosen campaign side. CustomStart sends players without a
 * stored name to name selection and keeps the campaign and music objects alive across scene loads.
 * It also loads warrior or wizard art and clears objects left from a finished level. CustomGUI
 * draws three stacked buttons for adventure, endless and leaderboards, plus a back button, and
 * routes each to its scene or mobile service.
 */
using UnityEngine;

[System.Serializable]
public class MenuGameType : DefaultGUI
{
	private Texture background;						//Fondo
	private Texture tex_back;
	private Texture tex_endless;
	private Texture tex_campaign;
	private Texture tex_highscores;
	
	private Rect rect_full;								// rectángulo donde se muestra la imagen de fondo
	private GUIStyle buttonstyle;
	
	private GameObject campaign;
	private Campaign campaignScript;
	
	private float buttonX;
	
	public GameObject musicPrefab;
	
	// constructor
	public MenuGameType ()
	{
	}
	
	//Inicializa objetos
	public override void CustomStart () 
	{
		// jumpScene is called without returning, so the rest of setup still runs in this call.
		if(PlayerPrefs.GetString("player_name", "")== "")jumpScene("select_name");
	
		campaign = GameObject.Find("campaign");
		campaignScript = (Campaign)campaign.GetComponent(typeof(Campaign));
		DontDestroyOnLoad(campaign);
		
		var oldMusic = GameObject.Find("music");
		// The music object may carry the instantiated-clone name. A new one is created only if
		// neither name is found, and either way it survives scene changes.
		if(!oldMusic)oldMusic = GameObject.Find("music(Clone)");
		if(!oldMusic){
			oldMusic = (GameObject)Instantiate(musicPrefab, new Vector3(0,0,0), Quaternion.identity);
			DontDestroyOnLoad(oldMusic);
		}else DontDestroyOnLoad(oldMusic);
		
		
		if(state_music && !oldMusic.audio.isPlaying){
			oldMusic.audio.Play();
		}
		
		
		
		
		//Texturas
		
		tex_back = Resources.Load("Buttons/3_wizard_back_btn") as Texture;
		
		buttonstyle = new GUIStyle();
	    buttonstyle.normal.textColor = Color.white;
	    buttonstyle.alignment = TextAnchor.MiddleCenter;
		
		if(campaignScript.LEVEL == Campaign.BAD){
		background = Resources.Load("Textures/3_wizard") as Texture;
		tex_endless = Resources.Load("Buttons/3_wizard_endless_btn") as Texture;
		tex_campaign = Resources.Load("Buttons/3_wizard_adventure_btn") as Texture;
		tex_highscores = Resources.Load("Buttons/3_wizard_highscores_btn") as Texture;
		
		
		
		
		}else {
			background = Resources.Load("Textures/3_warrior") as Texture;
		tex_endless = Resources.Load("Buttons/3_warrior_endless_btn") as Texture;
		tex_campaign = Resources.Load("Buttons/3_warrior_adventure_btn") as Texture;
		tex_highscores = Resources.Load("Buttons/3_warrior_highscores_btn") as Texture;
		}
		
		
		// GOOD anchors the buttons 150 scaled units from the right edge and BAD 150 from the left.
		// Any other LEVEL value leaves buttonX at 0.
		if(campaignScript.LEVEL == Campaign.GOOD)buttonX = Screen.width-150*sProp-tex_endless.width*sProp;
		else if(campaignScript.LEVEL == Campaign.BAD)buttonX = 150*sProp;
		
		float full_factor = Screen.height*background.width/background.height;
		rect_full = new Rect(-(full_factor-Screen.width)/2, 0, full_factor, Screen.height);
		
		
		var g = GameObject.Find("globals");
		// Removes the previous run's globals and every level-tagged object, so nothing from a
		// played level carries over into this menu.
		if(g)Destroy(g);
		
		//Destruye el nivel si viene de uno
		GameObject[] gos;
    	gos = GameObject.FindGameObjectsWithTag("level");
    	foreach(GameObject go in gos) Destroy(go);
		
		mobileIntegration.showAd();
		mobileIntegration.trackPageView(Application.loadedLevelName);
	}
	
	

	// Función Update
	public override void CustomGUI()
	{
		
		//fondo
		GUI.DrawTexture(rect_full, background, ScaleMode.StretchToFill, true);
		
		// All three stacked buttons take their size from the adventure texture and are spaced
		// exactly one height apart.
		float wbut = sProp*tex_campaign.width;
		float hbut = sProp*tex_campaign.height;
		
		menuStyle.alignment = TextAnchor.MiddleCenter;
	
		menuStyle.normal.background = (Texture2D)tex_campaign;
		if (GUI.Button(new Rect ( buttonX, sProp*210, wbut, hbut ),"", menuStyle))
		{
			if(state_fx)AudioSource.PlayClipAtPoint(clickClip, transform.position);
				
			if(campaignScript.LEVEL == Campaign.GOOD) jumpScene("levels");
			else if(campaignScript.LEVEL == Campaign.BAD) jumpScene("levels");
		}
		
		menuStyle.normal.background = (Texture2D)tex_endless;
		if (GUI.Button(new Rect (buttonX, sProp*210 + hbut, wbut, hbut ),"", menuStyle))
		{
			if(state_fx)AudioSource.PlayClipAtPoint(clickClip, transform.position);
			
			// In the lite build, endless mode only offers the upgrade. Otherwise, the first visit
			// goes to the side's tutorial, chosen by its own PlayerPrefs flag.
			if(Statics.IS_LITE)startBuyPro("");
			else if(campaignScript.LEVEL == Campaign.GOOD){
				if(PlayerPrefs.GetInt("AlreadyPlayedTutorial", 0) == 0)jumpScene("tutorial");
				else jumpScene("test");
			}
			else if(campaignScript.LEVEL == Campaign.BAD){
				if(PlayerPrefs.GetInt("AlreadyPlayedTutorial2", 0) == 0)jumpScene("tutorial_kill");
				else jumpScene("play_kill");
			}
		}
		
		menuStyle.normal.background = (Texture2D)tex_highscores;
		if (GUI.Button(new Rect ( buttonX, sProp*210 + hbut*2, wbut, hbut ),"", menuStyle))
		{
			if(state_fx)AudioSource.PlayClipAtPoint(clickClip, transform.position);
			Time.timeScale = 1;
			
			// When not signed in, the first press signs in, and a later press opens the side's
			// endless leaderboard.
			if(!mobileIntegration.isLoggedGames())mobileIntegration.signInGames();
			else if(campaignScript.LEVEL == Campaign.GOOD)mobileIntegration.showLeaderboardsGames(mobileIntegration.LEADERBOARD_ID_WARRIOR_ENDLESS);
			else mobileIntegration.showLeaderboardsGames(mobileIntegration.LEADERBOARD_ID_WIZARD_ENDLESS);
			
		}
		

		menuStyle.normal.background = (Texture2D)tex_back;
		if (GUI.Button(new Rect ( sProp*20, sProp*20, tex_back.width*sProp, tex_back.height*sProp ),"", menuStyle))
		{
			if(state_fx)AudioSource.PlayClipAtPoint(clickClip, transform.position);
			Time.timeScale = 1;
			jumpScene("pre_main");
		}
		
		 if(Application.platform == RuntimePlatform.Android){
            if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Menu)) {
				jumpScene("pre_main");
            }
        }
		
	}
	
	public virtual void drawMainMenu(){
	
	}

}
