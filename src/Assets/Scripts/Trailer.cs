/*
 * Plays an intro comic scene through the DefaultGUI hooks. CustomStart makes sure a persistent
 * music object exists, loads six story images and lays them out at a shared scale. CustomUpdate
 * reveals one page every pageTime seconds by raising its alpha, and fades the first three pages
 * out after a while. CustomGUI draws the revealed pages and a skip button that jumps to
 * "pre_main".
 */
using UnityEngine;
using System;

[Serializable]
public class Trailer : DefaultGUI {
  
	/// <summary>
	/// Number of revealed pages, worked out from the scene time in CustomUpdate.
	/// </summary>
	public int pageCount;
	public Texture skip;
	private int pageTime=3; // segons entre pagines
	
	private Campaign campaignScript;	

	public GameObject musicPrefab;


	private static string[] images1 = new string[] {"Textures/comic/story_img1","Textures/comic/story_img2","Textures/comic/story_img3","Textures/comic/story_img4","Textures/comic/story_img5","Textures/comic/story_img6"};
	/// <summary>
	/// Pages are held by index: textures in current, screen rectangles in current_rects, and fade
	/// levels in current_alphas.
	/// </summary>
	private UnityScript.Lang.Array current;
	private UnityScript.Lang.Array current_rects;
	public float[] current_alphas;

	private int currentvideo;

	private GUIStyle trailerStyle;

	private Texture im_aux;

	private float global_alpha = 1;
	
	public override void CustomStart() {

		// Resets the time scale, which SunRules can leave at 0.6 after a supernova.
		Time.timeScale = 1;

		current = new UnityScript.Lang.Array();
		current_rects = new UnityScript.Lang.Array();


		

		if(GameObject.Find("campaign")==null)
			 currentvideo =0;//prova
		else
			currentvideo = GameObject.Find("campaign").GetComponent<Campaign>().LEVEL;
		
		//obtenir referencia del music
		GameObject musicObj = GameObject.Find("music"); //dol, neutral...
		// Reuses an existing music object, original or clone, or creates one; either way it is
		// kept across scene loads.
		if (!musicObj) {
			musicObj = GameObject.Find("music(Clone)");
		
		}
		if (!musicObj) {//create music object if not exists previously
			musicObj = (GameObject)Instantiate(musicPrefab, Vector3.zero, Quaternion.identity);
			DontDestroyOnLoad(musicObj);
		}
		else
			DontDestroyOnLoad(musicObj);
			
		
		if(state_music && !musicObj.audio.isPlaying)
			musicObj.audio.Play();
		
		// Every non-negative level loads the same six images, all of them fully transparent at
		// first.
		if(currentvideo>=0){	//primer nivell, 1a narrativa
				
			current_alphas = new float[images1.Length];
			for (int i = 0; i < images1.Length; i++){
				current[i]=Resources.Load(images1[i]);
				current_alphas[i]=0.0f;
			}				

		}

		// calcular les mides i alçaries

		float w =0.0f ;
		float h =0.0f ;

		im_aux = current[0] as Texture ;
		// Screen.width/3 is integer division; the scale fits page 1 to a third of the screen
		// width, and the other pages share it. A 900-pixel screen with a 600-pixel image gives
		// 0.5.
		float scale = (float)(Screen.width/3)/im_aux.width;
		// pagina
		im_aux = current[0] as Texture ;
		w = (im_aux.width)*scale;
		h = (im_aux.height)*scale;
		// Page 1 sits with its bottom-right corner at the screen centre.
		current_rects[0] = new Rect(Screen.width/2-w, Screen.height/2-h, w,h);

		// pagina
		float aux1=Screen.height/2-h;
		float aux2=h;

		im_aux = current[1] as Texture ;
		w = (im_aux.width)*scale;
		h = (im_aux.height)*scale;
		current_rects[1] = new Rect(Screen.width/2, aux1, w,h);

		// pagina
		im_aux = current[2] as Texture ;
		w = (im_aux.width)*scale;
		h = (im_aux.height)*scale;
		// Page 3 sits below page 1, moved 10% of its width right and 10% of its height up, so the
		// two overlap.
		current_rects[2] = new Rect(Screen.width/2-w+w*0.1f, aux1+aux2-h*0.1f, w,h);

		// pagina
		im_aux = current[3] as Texture ;
		w = (im_aux.width)*scale;
		h = (im_aux.height)*scale;
		// Pages 4 to 6 form a second layout around the centre, shown after the first three fade.
		current_rects[3] = new Rect(Screen.width/2-w, Screen.height/2-h, w,h);


		float weig=w;
		aux1=Screen.height/2-h;
		aux2=h;

		// pagina
		im_aux = current[4] as Texture ;
		w = (im_aux.width)*scale;
		h = (im_aux.height)*scale;
		current_rects[4] = new Rect(Screen.width/2-w*0.1f, aux1-h*0.1f, w,h);

		// pagina
		im_aux = current[5] as Texture ;
		w = (im_aux.width)*scale;
		h = (im_aux.height)*scale;
		// weig holds page 4's width, so page 6 lines up under page 4.
		current_rects[5] = new Rect(Screen.width/2-weig+w*0.01f, aux1+aux2-h*0.2f, w,h);

		//esconte el banner de mobile
		mobileIntegration.hideAd();

		mobileIntegration.trackPageView(Application.loadedLevelName);


	}
	
	

	public override void CustomUpdate() {


		// Recomputed only during whole seconds that are multiples of pageTime, and kept in
		// between; at t=6.4, pageCount is 3.
		if((int)Time.timeSinceLevelLoad%pageTime==0)
			pageCount = (int)(Time.timeSinceLevelLoad/pageTime)+1;


		// Adds 0.025 each frame, so a page is opaque after about 40 frames; counts beyond six are
		// skipped.
		if(pageCount<=current_alphas.Length && current_alphas[pageCount-1]<1){
			current_alphas[pageCount-1]+=0.025f;
			
		}

		//global alpha de la pagina 1 i 2
		if( (int)Time.timeSinceLevelLoad > pageTime*2+1 ){
			global_alpha-=0.025f;			
		}
		
	}


	public override void CustomGUI () {

		int pages = Mathf.Min(current.length, pageCount);

		float auxAlpha=0.0f;

 		for(int i=0; i<pages; i++){		

			
			//alpha transitions, when they came they become transparent. when they are, they stay opaque
			if(i<=2){ //wiki or blup, aleven...
				// Pages 1 to 3 use the lower of their own alpha and the global alpha, and are
				// drawn only while that is above 0.
				auxAlpha = Mathf.Min(global_alpha,current_alphas[i]);
				GUI.color = new Color(1,1,1, auxAlpha);
			}
			else
				GUI.color = new Color(1,1,1, current_alphas[i]);
			
			//alpha control
			if(auxAlpha>0 || i>2){
				im_aux = current[i] as Texture ;
				GUI.DrawTexture((Rect)current_rects[i],im_aux,ScaleMode.StretchToFill,true);

			}
		
		}


		//skip button
		float w= Screen.width*0.1f;
		float h= w;


		GUIStyle aux;
		aux=new GUIStyle();
		// A plain style, so only the skip texture shows.
		aux.active.background=null;
	
		
		// Full opacity again, so the button is not faded with the pages.
		GUI.color = new Color(1,1,1,1);

		if(GUI.Button(new Rect(Screen.width-w*1.25f,Screen.height-h*1.1f,w,h), skip, aux)){
			if(state_fx) AudioSource.PlayClipAtPoint(clickClip, this.transform.position);
			// Restores normal speed before leaving the scene.
			Time.timeScale=1.0f;
			jumpScene("pre_main");
		}


	}
	



}//class
