/*
 * Runs an intro sequence. On start it removes leftover "globals" and "campaign" objects, keeps the
 * "music" object alive across scene loads, and sizes one full-height rectangle for each texture.
 * CustomUpdate moves state from -1 to START_LOGO and then, when the level clock parses to 3, to
 * SPLASH_LOGO, resetting alpha. CustomGUI ramps that same alpha to fade and zoom the logo, then
 * crossfades it into the splash, and a click can move the state ahead early.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[System.Serializable]
public class Entrance : DefaultGUI
{
	public Entrance () {
		START_LOGO = 1;
		SPLASH_LOGO = 2;
		END = 3;
		scale = 1;
	}

	private int WAIT ;
		private int START_LOGO ;	
		private int SPLASH_LOGO ;	
		private int END ;
		
		private int state ;
		
		private float alpha ;
		
		private GUIStyle buttonstyle ;
		
		public Texture logo ;
		public Texture splash ;
		
		private float scale ;
	
		private Vector3 trans ;
			
		private Rect rect_full ;
		private Rect rect_full_2 ;
		
		public override void CustomStart ()
		{
		
		GameObject global = GameObject.Find("globals");
		
		if(global) Destroy(global);
	
		GameObject musica = GameObject.Find("music");
		DontDestroyOnLoad(musica);
		
		
		// Audio counts as on when the GameAudio preference has never been saved, because the
		// default is 1.
		bool sonido = (PlayerPrefs.GetInt("GameAudio" , 1 ) == 1 );
		if( sonido && !musica.audio.isPlaying) musica.audio.Play();
		
		state = -1 ;
		
		buttonstyle = new GUIStyle();
	    buttonstyle.normal.textColor = Color.white;
		buttonstyle.alignment = TextAnchor.MiddleCenter;
		
		// Each rect fits its texture to the screen height and centres it horizontally; an 800x480
		// screen with a 1024x512 logo gives width 960 and x = -80, cropping 80 pixels on each
		// side.
		float alto = Screen.height;
		float ancho = alto * logo.width / logo.height;
		float margen = (ancho - Screen.width) / 2;
		
		
		rect_full = new Rect( -margen , 0 , ancho , alto);
		// This expression uses integer arithmetic, so the width is truncated before it is stored;
		// 480 * 1024 / 600 gives 819, not 819.2.
		ancho = Screen.height * splash.width / splash.height;
		
		rect_full_2 = new Rect( -(ancho - Screen.width) / 2 , 0 , ancho , Screen.height)  ;
		
		
		GameObject campaign = GameObject.Find("campaign");
			
		if(campaign) Destroy(campaign);
		
		mobileIntegration.inicializar( Statics.IS_LITE  ) ;
	
		}
		
		
		public override void CustomUpdate ()
		{

		
		loadLanguage();
		
		
		
		if ( state == -1 ) {
			state = START_LOGO ; 
		} 
		else if (state == START_LOGO)
		{
			// Resetting alpha makes the logo start the SPLASH_LOGO fade-out at full opacity.
			if(UnityBuiltins.parseInt(Time.timeSinceLevelLoad ) == 3 ) { state = SPLASH_LOGO ; alpha = 0 ; }
		}
		else if (state == SPLASH_LOGO)
		{
		}
		else if (state == END )
		{
			jumpScene("pre_main");
		}

		}
		
	
	public override void CustomGUI()
	{
		if(state == START_LOGO)
			{
			alpha += 0.01f		;
			
			if( alpha > 1 ) alpha = 1 ;
			
			buttonstyle.normal.background = (Texture2D)logo ;
			
			GUI.color = new Color(1 , 1, 1 , alpha);
			
			// The zoom grows with alpha, from 0.98 at alpha 0 to 1.03 at alpha 1, which matches
			// the fixed 1.03 used while the logo fades out.
			scale = 1 + (alpha - 0.4f) * 0.05f ;
			
			// The offset keeps the screen centre fixed while scaling; at scale 1.03 on an 800-wide
			// screen, x shifts by -12.
			trans = new Vector3(-(scale - 1)*Screen.width/2 , -(scale - 1)*  Screen.height/2 , 0);
			GUI.matrix = Matrix4x4.TRS( trans, Quaternion.identity , Vector3.one * scale );
			
			// A click moves to SPLASH_LOGO without resetting alpha, so the crossfade starts from
			// the current alpha.
			if( GUI.Button (rect_full, "" , buttonstyle  ) ) state = SPLASH_LOGO ;
			}
		else if (state == SPLASH_LOGO)
			{	
			
			buttonstyle.normal.background = (Texture2D)logo ;
			
			GUI.color = new Color(1 , 1, 1 , 1 - alpha);
			
			scale = 1.03f ;
			
			trans = new Vector3(-(scale - 1)*Screen.width/2 , -(scale - 1)*  Screen.height/2 , 0);
			GUI.matrix = Matrix4x4.TRS( trans, Quaternion.identity , Vector3.one * scale );
			
			// The logo is no longer drawn once it is almost transparent.
			if( alpha < 0.99f) GUI.Button (rect_full, "" , buttonstyle  ) ;
			
			
			alpha += 0.005f ;
			
			if( alpha > 1 ) alpha = 1 ;
			
			buttonstyle.normal.background = (Texture2D)splash ;
			
			GUI.color = new Color(1 , 1, 1 , alpha);
			
			scale = 1 + (alpha - 0.4f) * 0.05f ;
			
			trans = new Vector3(-(scale - 1)*Screen.width/2 , -(scale - 1)*  Screen.height/2 , 0);
			GUI.matrix = Matrix4x4.TRS( trans, Quaternion.identity , Vector3.one * scale );
			
			// Clicking the splash loads the Trailer scene.
			if( GUI.Button (rect_full_2, "" , buttonstyle  ) ) jumpScene("Trailer") ;
			}
	}
}
