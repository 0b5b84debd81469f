/*
 * Builds the level-result screen. CustomStart runs once: it picks the warrior or wizard art from
 * the campaign side, computes and stores the score, unlocks achievements, reports the summed best
 * scores, and finally destroys the "globals" object it read from. CustomGUI then redraws the
 * background, the three navigation buttons and the five score lines each GUI pass, using only the
 * fields CustomStart filled in. CustomGUI therefore depends on CustomStart having run first.
 */
using UnityEngine;

[System.Serializable]
public class LevelEnd : DefaultGUI
{
	private Texture background;						//Fondo
	private Texture background2;						//Fondo
	private Texture tex_person;
	private Texture tex_menu;						// boton para volver al menu
	private Texture tex_again;						// boton jugar otra vez
	private Texture tex_next;						// botón para el próximo nivel

	private Texture tex_facebook;								// botón para compartir
	private Rect rect_full;								// rectángulo donde se muestra la imagen de fondo
	private Rect rect_person;
	
	private Globals globals;
	private Campaign campaign;
	private int state;									// estado
	private bool loadedFromServer;						// si las puntuaciones están cargadas de games
	
	private float xbut;
	private float ybut;
	private float wbut;
	private float hbut;
	private float labelBodyX;
	private float labelBodyY;
	private float labelBodyW;
	private float labelBodyH;
	private float labelBodyF;
	
	private int total_score;
	
	public string msg_base;
	public string msg_colisions;
	public string msg_powerups;
	public string msg_duration;
	public string msg_total;
	


	// constructor
	public LevelEnd ()
	{
		labelBodyX = 10;
	    // Only labelBodyF keeps its constructor value; CustomStart overwrites the other label
	    // sizes with sProp-scaled ones.
	    labelBodyW = 350;
	    labelBodyH = 200;
	    labelBodyF = 21;
	}
	
	//Inicializa objetos
	public override void CustomStart () 
	{
		Time.timeScale = 1;
	
		var auxGlobales = GameObject.Find("globals");
		if(auxGlobales) globals = (Globals)auxGlobales.GetComponent("Globals");
		// Assumes the "globals" object exists; if Find fails, globals stays null and this line
		// throws.
		globals.show_loading = false;
		
		var campaignObject = GameObject.Find("campaign");
		if(campaignObject) campaign = (Campaign)campaignObject.GetComponent("Campaign");
		//Texturas
		if(campaign.LEVEL == Campaign.GOOD){	
		background = Resources.Load("Textures/7_level_result_bg_warrior") as Texture;
		tex_person = Resources.Load("Textures/7_level_cleared_warrior") as Texture;
		}else if(campaign.LEVEL == Campaign.BAD){
		background = Resources.Load("Textures/7_level_result_bg_wizard") as Texture;
		tex_person = Resources.Load("Textures/7_level_cleared_wizard") as Texture;
		
		}
		
		background2 = Resources.Load("Textures/7_level_cleared_bg") as Texture;
		
		// The operands are ints, so the division truncates before the float is stored. The
		// background is scaled to full screen height and centred horizontally. Example: a 1000x500
		// image on an 800x480 screen gives 960 wide, with x = -(960-800)/2 = -80.
		float full_factor = Screen.height*background.width/background.height;
		rect_full = new Rect(-(full_factor-Screen.width)/2, 0, full_factor, Screen.height);
		

		tex_menu = Resources.Load("Buttons/7_level_cleared_menu_btn") as Texture;
		tex_again = Resources.Load("Buttons/7_level_cleared_tryagain_btn") as Texture;
		tex_next = Resources.Load("Buttons/7_level_cleared_continue_btn") as Texture;
		tex_facebook = Resources.Load("Buttons/7_level_cleared_facebook_btn") as Texture;
		
		rect_person = new Rect(sProp*170, sProp*50, tex_person.width*sProp, tex_person.height*sProp);
		
		wbut = tex_menu.width*sProp;
		// Buttons are square; their size comes from the menu button texture's width.
		hbut = wbut;
		
		xbut = sProp*565;
		ybut = sProp*600;
		
		labelBodyW = sProp*470;
		labelBodyH = sProp*55;
		labelBodyX = sProp*500;
	    labelBodyY = sProp*150;
	    // abre add 
	    mobileIntegration.showAd();
	    mobileIntegration.trackPageView(Application.loadedLevelName);
	    startBuyPro("");
	    
	    
	    //logros
	    if(globals.level == 1) startShowLogro(Logros.jugar_level1);
	    // Level 12 gets its own branch: an untouched-planet achievement, a completion achievement,
	    // and a check of the best level stored under a key built from LEVEL%2+1. Any other level
	    // only gets the generic untouched achievement.
	    if(globals.level == 6) startShowLogro(Logros.jugar_level6);
	    
		if(globals.level == 12){
			if(globals.planetHits == 0)startShowLogro(Logros.mes12_intacte);
			startShowLogro(Logros.jugar_level12);
			var cur_level = PlayerPrefs.GetInt( (campaign.LEVEL%2+1)+"_best_level",0);
			if(cur_level == 12)startShowLogro(Logros.guanyar_aventures);
			
		}else if(globals.planetHits == 0) startShowLogro(Logros.mes_intacte);
	    
	    
	   	// Example for GOOD with 2 items, 3 hits and 4 destroyed planets: 5000+500-300+600 = 5800.
	   	// For BAD with 2 items, 3 hits and 26 seconds played: 5000+500+300+sqrt(64)*150 = 7000.
	   	total_score =  5000 + globals.itemPoints*250;
	   	if(campaign.LEVEL == Campaign.GOOD)total_score += -(globals.planetHits*100) + globals.destroyedPlanets*150;
	   	else if(campaign.LEVEL == Campaign.BAD)total_score += (globals.planetHits*100) + (int)Mathf.Sqrt(90-globals.playedTime)*150;
	   	
	   
	    //guarda record
		var cur_record = PlayerPrefs.GetInt(campaign.LEVEL+"high_score_"+globals.level,0);
		
		// The high score is stored per side and per level, and only when this result beats it.
		if(cur_record < total_score)PlayerPrefs.SetInt(campaign.LEVEL+"high_score_"+globals.level, total_score);
	   	msg_base = "BASE: "+5000;
	   	// The msg_colisions and msg_duration defaults are replaced whenever LEVEL matches GOOD or
	   	// BAD.
	   	msg_colisions = "BASE: "+5000;
	   	if(campaign.LEVEL == Campaign.GOOD)msg_colisions = "COLISIONS: "+globals.planetHits + " x -100";
	   	else if(campaign.LEVEL == Campaign.BAD)msg_colisions = "COLISIONS: "+globals.planetHits + " x 100";
	   	msg_powerups = "POWER-UPS: "+globals.itemPoints + " x 250";
		msg_duration = "BASE: "+5000;
	   	if(campaign.LEVEL == Campaign.GOOD)msg_duration = "DESTRUCTION: "+globals.destroyedPlanets+ " x 150";
	   	else if(campaign.LEVEL == Campaign.BAD)msg_duration = "TIME: "+(int)Mathf.Sqrt(90-globals.playedTime)+ " x 150";
	   	
	   	msg_total = "TOTAL:    "+total_score;
	   	
	   	
	   	var maxTotalScore = 0;
	   	// Sums the stored best score of every level from 1 up to the higher of the current level
	   	// and the recorded best level. That total is what gets submitted.
	   	for(var l = 1 ; l <= Mathf.Max(globals.level, PlayerPrefs.GetInt( campaign.LEVEL+"_best_level", 0)); l++)
	   	maxTotalScore += PlayerPrefs.GetInt( campaign.LEVEL+"high_score_"+l);
		mobileIntegration.setRecordMobile(campaign.LEVEL, 2, maxTotalScore);
		mobileIntegration.saveCloudDataGames();
		
		// Destroyed only after every value has been read from it, so later scenes start without
		// this run's globals.
		Destroy(GameObject.Find("globals"));
	}
	
	

	// Función Update
	public override void CustomGUI()
	{
		
		//fondo
		GUI.DrawTexture(rect_full, background, ScaleMode.StretchToFill, true);
		GUI.DrawTexture(rect_full, background2, ScaleMode.StretchToFill, true);
		
		GUI.DrawTexture(rect_person, tex_person, ScaleMode.StretchToFill, true);
		
		
		menuStyle.normal.background = (Texture2D)tex_menu;
		// The three buttons sit in one row, each offset by 1.1 button widths, which leaves a gap
		// of a tenth of a width between them.
		if (GUI.Button(new Rect ( xbut, ybut, wbut, hbut ),"", menuStyle))
		{
			if(state_fx)AudioSource.PlayClipAtPoint(clickClip, transform.position);
			// Menu and continue clear the level-tagged object before leaving. Retry does not.
			Destroy(GameObject.FindGameObjectWithTag("level"));
			jumpScene("mode_menu");
		}
		
		menuStyle.normal.background = (Texture2D)tex_again;
		if (GUI.Button(new Rect ( xbut+wbut*1.1f, ybut, wbut, hbut ),"", menuStyle))
		{
			if(state_fx)AudioSource.PlayClipAtPoint(clickClip, transform.position);
			// Retry reloads the play scene that matches the campaign side.
			if(campaign.LEVEL == Campaign.GOOD) jumpScene("test");
			else if(campaign.LEVEL == Campaign.BAD) jumpScene("play_kill");
		}
		
		menuStyle.normal.background = (Texture2D)tex_next;
		if (GUI.Button(new Rect ( xbut+wbut*2.2f, ybut, wbut, hbut ),"", menuStyle))
		{
			if(state_fx)AudioSource.PlayClipAtPoint(clickClip, transform.position);
			Destroy(GameObject.FindGameObjectWithTag("level"));
			jumpScene("levels");
		}
		
	    // The score lines are stacked one labelBodyH apart, starting two rows below labelBodyY.
	    // The total is drawn in yellow at 1.5 times the font size.
	    Functions.showLabel(labelBodyX , labelBodyY+2*labelBodyH, labelBodyW, 	labelBodyH, labelBodyF, msg_base);  
		Functions.showLabel(labelBodyX , labelBodyY+3*labelBodyH, labelBodyW, 	labelBodyH, labelBodyF, msg_colisions);  
		Functions.showLabel(labelBodyX , labelBodyY+4*labelBodyH, labelBodyW, 	labelBodyH, labelBodyF, msg_powerups);    
		Functions.showLabel(labelBodyX , labelBodyY+5*labelBodyH, labelBodyW, 	labelBodyH, labelBodyF, msg_duration);   
		Functions.showLabel(labelBodyX , labelBodyY+6*labelBodyH, labelBodyW, 	labelBodyH, labelBodyF*1.5f, msg_total, Color.yellow);   
		
		if(Application.platform == RuntimePlatform.Android){
            // On Android, the back or menu key returns to the main scene.
            if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Menu)) {
				jumpScene("main");
            }
        }
	}
	
	public virtual string formatEndTime( int time)
	{
		var d = 0;
		// Subtracts each month's day count from time until the remainder fits, then returns that
		// month's name followed by a fixed year suffix. Example: with lengths 31 then 29, time 40
		// becomes 9 at index 1, so the second month is returned.
		while(time > Globals.monthDays[d]){
		time -= Globals.monthDays[d];
		d++;
		}
		return ""+Globals.monthList[d] + " 2012";
	}
}
