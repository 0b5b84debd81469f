/*
 * Draws the level-select screen for one of two campaigns and starts the level the player picks.
 * CustomStart clears leftover scene objects, keeps the campaign and music objects alive across
 * scene loads, and reads the best finished level from PlayerPrefs. It also loads textures and
 * computes the layout for the current campaign. CustomGUI draws a three-column grid of twelve
 * level buttons on every GUI pass. A click on an open level writes the level number, its start and
 * end times and its per-level tables into the Level component, then jumps to that campaign's
 * scene. setLevelItems1 and setLevelItems2 fill those tables for the two campaigns.
 */
using UnityEngine;
using System.Linq;
using System;

[System.Serializable]
public class levelCamera : DefaultGUI
{
	
	private GameObject levelObject;
	/// <summary>
	/// Level component of the "level" object. A grid click writes LEVEL, startTime, endTime, items
	/// and history into it before the scene changes.
	/// </summary>
	private Level levelScript;
	private Campaign campaign;
	/// <summary>
	/// Highest finished level in this campaign, read once in CustomStart. Levels up to it count as
	/// cleared, and level bestLevel + 1 is the only open level not yet cleared.
	/// </summary>
	private int bestLevel;
	private GameObject campaignObject;
	private Texture background;
	private Rect rect_full, rect_text;
	public Rect rect_leader;
	
	private Texture tex_leaderboards;
	
	private Texture tex_clear, tex_block, tex_lock, tex_tick, tex_back, tex_text;
		
	/// <summary>
	/// base_x is the left edge shared by the title and the first grid column. xbutton and ybutton
	/// are the scaled size of one level button, taken from tex_clear.
	/// </summary>
	private float base_x, w, xbutton, ybutton;
	
	public GameObject musicPrefab;
	
	/// <summary>
	/// Recomputed for each of the twelve buttons inside CustomGUI, so these start values are
	/// overwritten before they are read.
	/// </summary>
	private bool blocked = true;
	private bool cleared;
	
	/// <summary>
	/// Top-left corner of the button being drawn in the current loop pass.
	/// </summary>
	private float xbutt, ybutt;
	
	
	public override void CustomStart()
	{
		
		GameObject[] levelObjects = GameObject.FindGameObjectsWithTag("level");
		// Counts down to index 1, so every object tagged "level" except the one at index 0 is
		// destroyed.
		for(var i = levelObjects.Length-1;i>0;i--){
			GameObject level = levelObjects[i];
			Destroy(level);
		}
		
		campaignObject = GameObject.Find("campaign");
		if (campaignObject)
		{
			campaign = (Campaign)campaignObject.GetComponent("Campaign");
		}
		// Keeps the campaign object through scene loads, so later scenes can still read
		// campaign.LEVEL.
		DontDestroyOnLoad(campaignObject);
		
		GameObject globalObject = GameObject.Find("globals");
		
		levelObject = GameObject.Find("level");
		levelScript = (Level)levelObject.GetComponent(typeof(Level));	
		
		// The key is campaign.LEVEL followed by "_best_level". The default of 0 means that on a
		// first run only level 1 is open.
		bestLevel = PlayerPrefs.GetInt(campaign.LEVEL +"_best_level",0);

		// GameObject.Find returns only active objects, and Destroy takes effect later in the
		// frame. Deactivating each object first lets the next Find skip it, so the loop ends once
		// no active "globals" object remains.
		while (globalObject)
		{
			globalObject.active = false;
			Destroy(globalObject);
			globalObject = GameObject.Find("globals");
		}
		
		//MUSIC
		GameObject musicObject = GameObject.Find("music");
		// Instantiate appends "(Clone)" to the prefab name, so a music object created by an
		// earlier scene is found under that name.
		if (!musicObject) musicObject = GameObject.Find("music(Clone)");
		if (!musicObject)
		{
			// A new music object is made only when neither name is found, and it is kept across
			// scene loads either way, so one track carries between screens.
			musicObject = (GameObject)Instantiate(musicPrefab,Vector3.zero,Quaternion.identity);
			DontDestroyOnLoad(musicObject);
		}
		else
			 DontDestroyOnLoad(musicObject);
		
		
		// Plays only when music is enabled and the clip is not already playing, so returning to
		// this scene does not restart the track.
		if (state_music&&!musicObject.audio.isPlaying) musicObject.audio.Play();		
		//END MUSIC
		
		
		
		
		if (campaign.LEVEL == Campaign.GOOD) background = (Texture)Resources.Load("Textures/3_warrior");
		else if (campaign.LEVEL == Campaign.BAD) background = (Texture)Resources.Load("Textures/3_wizard");
		
		tex_clear = (Texture)Resources.Load("Buttons/3_2_select_next_level_bg");
		tex_block = (Texture)Resources.Load("Buttons/3_2_select_level_lock_bg");
		tex_lock = (Texture)Resources.Load("Buttons/3_2_select_level_lock");
		tex_tick = (Texture)Resources.Load("Buttons/3_2_select_level_succeed");
		tex_back = (Texture)Resources.Load("Buttons/3_wizard_back_btn");
		tex_text = (Texture)Resources.Load("Textures/3_2_select_title");
		
		tex_leaderboards = (Texture)Resources.Load("Buttons/games_leaderboards_green");
		
		// For GOOD the grid is right-aligned. The screen width minus a 180-unit margin minus three
		// button widths, all scaled by sProp, gives the left edge. For BAD it starts 160 units
		// from the left. For any other campaign base_x keeps its default of 0.
		if (campaign.LEVEL == Campaign.GOOD) base_x = Screen.width - 180 * sProp -sProp * tex_clear.width * 3;
		else if (campaign.LEVEL == Campaign.BAD) base_x = 160 * sProp;
		
		
		
		// Widens the background to the screen height while keeping its ratio, then centres it
		// horizontally. The product and quotient are integer arithmetic. Example: a 1024x768
		// texture on an 800x480 screen gives 480*1024/768 = 640, so the rect starts at
		// -(640-800)/2 = 80.
		float aspect = Screen.height * background.width / background.height;
		rect_full = new Rect(-(aspect-Screen.width)/2,0,aspect,Screen.height);
		
		rect_text = new Rect(base_x,130 * sProp,sProp * tex_text.width,sProp * tex_text.height);
		
		// Leaderboard button near the top-right corner: 130 units in from the right edge and 30
		// down, 100 by 70 in size, all scaled by sProp.
		rect_leader = new Rect(Screen.width - 130 * sProp,30 * sProp,sProp * 100,sProp * 70);
		
		w = Screen.width * 0.25f;
		
		// Every grid button uses the size of the open-level texture, including locked and ticked
		// ones.
		xbutton = tex_clear.width * sProp;
		ybutton = tex_clear.height * sProp;
		
		mobileIntegration.showAd();
		
		mobileIntegration.trackPageView(Application.loadedLevelName);
	}
	
	
	

	
	public override void CustomUpdate(){
		if (Application.platform == RuntimePlatform.Android)
		{
			// The Android back and menu keys return to mode_menu, like the on-screen back button.
			if (Input.GetKeyUp(KeyCode.Escape)||Input.GetKeyUp(KeyCode.Menu))
			{
				jumpScene("mode_menu");
			}
		}
	}
	
	
	/// <summary>
	/// Runs on every GUI event in immediate mode, and GUI.Button returns true only for the event
	/// that completes a click. All buttons share menuStyle, so its background is set just before
	/// each button is drawn.
	/// </summary>
	public override void CustomGUI (){
		
		GUI.DrawTexture(rect_full,background,ScaleMode.StretchToFill,true);	
		GUI.DrawTexture(rect_text,tex_text,ScaleMode.StretchToFill,true);
		
		menuStyle.normal.background = (Texture2D)tex_back;
		if (GUI.Button (new Rect (sProp * 20,sProp * 20,tex_back.width * sProp,tex_back.height * sProp),string.Empty,menuStyle)) {
			if (state_fx) AudioSource.PlayClipAtPoint(clickClip,transform.position);
			jumpScene("mode_menu");
		}
		
		// MAP
		for(int i = 1; i<=12; i++)
		{
			
			var label = ""+i;
			
			
			// State for button i. Example with bestLevel = 3: levels 1 to 3 are cleared and open,
			// level 4 is open but not cleared, and levels 5 to 12 stay blocked.
			blocked = true;
			cleared = false;
			
			if (i < bestLevel + 1)
			{
				blocked = false;
				cleared = true;
			}
			else if( i == bestLevel + 1)
			{
				blocked = false;
				cleared = false;
			}
			
			// Column is (i-1) % 3 and row is the integer (i-1) / 3, each step 1.1 button sizes
			// apart. Example: i = 5 gives column 1 and row 1, so xbutt = base_x + 1.1*xbutton and
			// ybutt = 200*sProp + 1.1*ybutton.
			xbutt = ((i-1) % 3)*(xbutton*1.1f) + base_x;
			ybutt = 200*sProp + (i-1)/3*(ybutton*1.1f);
			
			if (blocked)
			{
				menuStyle.normal.background = (Texture2D)tex_block;
				// A blocked level gets a background button whose click is ignored. The lock
				// overlay drawn below handles its click.
				GUI.Button (new Rect (xbutt, ybutt, xbutton, ybutton), string.Empty, menuStyle);			
			}
			else {
				menuStyle.normal.background = (Texture2D)tex_clear;
				if (GUI.Button (new Rect (xbutt, ybutt, xbutton, ybutton), string.Empty, menuStyle)) {
					if (state_fx) AudioSource.PlayClipAtPoint(clickClip,transform.position);
					// LEVEL is set first because the month loop, the lite check and setLevelItems1
					// and setLevelItems2 all read it.
					levelScript.LEVEL = i;
					
					// Sums the first i entries of Globals.monthDays. startTime ends as the sum of
					// the first i-1 entries and endTime as the sum of the first i. Example: i = 3
					// gives startTime = md[0]+md[1] and endTime = md[0]+md[1]+md[2].
					levelScript.endTime = 0;
					for(int month = 0; month < i; month++)
					{
						levelScript.startTime = levelScript.endTime;
						levelScript.endTime += Globals.monthDays[month];
					}
					
					// In the lite build, levels above 2 call startBuyPro instead of loading a
					// scene, and no level tables are filled.
					if (Statics.IS_LITE && levelScript.LEVEL > 2) startBuyPro(string.Empty);
					else if (campaign.LEVEL == Campaign.GOOD)
					{
						setLevelItems1();
						// Level 1 of each campaign goes to its tutorial scene, and higher levels
						// go to that campaign's play scene.
						if (levelScript.LEVEL > 1) jumpScene("test");
						else jumpScene("tutorial");
					}

					else if (campaign.LEVEL == Campaign.BAD) 
					{
						setLevelItems2();
						if (levelScript.LEVEL > 1) jumpScene("play_kill");
						else jumpScene("tutorial_kill");
					}
					
					else jumpScene("pre_main");
				}			
			}
			
			// Labels and overlay buttons are drawn after the base button so they appear on top of
			// it. Cleared levels show an orange number and a tick.
			if (cleared)
			{
				Functions.showLabel(xbutt,ybutt,xbutton,ybutton,40,label,new Color(1,0.647059f,0));
				
				menuStyle.normal.background = (Texture2D)tex_tick;
				GUI.Button (new Rect (xbutt, ybutt, xbutton, ybutton), string.Empty, menuStyle);
			}
			else if (blocked)
			{
				Functions.showLabel(xbutt,ybutt,xbutton,ybutton,40,label);
				
				menuStyle.normal.background = (Texture2D)tex_lock;
				// Clicking the lock overlay only plays blockedClip, and only when sound effects
				// are on.
				if (GUI.Button (new Rect (xbutt, ybutt, xbutton, ybutton), string.Empty, menuStyle)) if (state_fx) AudioSource.PlayClipAtPoint(blockedClip,transform.position);
			}
			else
			{
				// The open, unfinished level shows only its number over the open-level background.
				Functions.showLabel(xbutt,ybutt,xbutton,ybutton,40,label);
			}
		}
		
		menuStyle.normal.background = (Texture2D)tex_leaderboards;
				if (GUI.Button (rect_leader, string.Empty, menuStyle)) {
					// Signed-in players see the leaderboard for their campaign, and anyone else is
					// sent to sign in first.
					if (mobileIntegration.isLoggedGames()) 
					{
						if (campaign.LEVEL == Campaign.GOOD) mobileIntegration.showLeaderboardsGames(mobileIntegration.LEADERBOARD_ID_WARRIOR_ADVENTURE);
						else mobileIntegration.showLeaderboardsGames(mobileIntegration.LEADERBOARD_ID_WIZARD_ADVENTURE);
					}
					else mobileIntegration.signInGames();
				}
			
		// END MAP
	}
	
	
	/// <summary>
	/// Builds the two tables for the GOOD campaign at the current levelScript.LEVEL. ea maps keys
	/// to small integers from 1 to 3, and eh maps keys to text strings.
	/// </summary>
	public virtual void setLevelItems1()
	{
		
		// Both tables stay null for a LEVEL outside 1 to 12, and null is then stored.
		UnityScript.Lang.Array ea = null;
		UnityScript.Lang.Array eh = null;
		if (levelScript.LEVEL == 1)
		{
			ea = new UnityScript.Lang.Array(1);
			eh = new UnityScript.Lang.Array(1);
		}
		
		
			
			
		else if (levelScript.LEVEL == 2)
		{
			ea = new UnityScript.Lang.Array(5);
			// Entries are set by key, so the order of assignment does not matter; level 3 sets key
			// 70 before key 50.
			ea[30] = 1;
			ea[40] = 2;
			ea[70] = 3;
			
			eh = new UnityScript.Lang.Array(5);
			eh[5] = "RENMETRA Online launches the best seller Train Crisis HD. Great game to play while using the bathroom";	
			eh[13] = "The New York Giants won Super Bowl!";
			eh[52] = "Kateri Tekakwitha, the first Native American saint, is canonised by the Roman Catholic Church. She was one of my girlfriends";
			eh[76] = "The film The Artist wins five Academy Awards and becomes the first silent film to win since 1927. Nice movie, but I prefer 'Apocalypto'";
		}

		else if (levelScript.LEVEL == 3)
		{
			ea = new UnityScript.Lang.Array(5);
			ea[15] = 1;			
			ea[70] = 2;
			ea[50] = 1;
			
			
			eh = new UnityScript.Lang.Array(5);
			eh[10] = "Vladimir Putin wins Russian presidency amid vote-fraud claims. Something is wrong in Russia...";	
			eh[37] = "Encyclopedia Britannica announces that it will no longer public printed versions of its encyclopedia. Welcome to the digital Era!";
			eh[58] = "Disney movie John Carter records one of the largest losses in cinema history with a $200 million dollar write down. It's so weird because any mayan character played in the movie.";
			eh[76] = "Canadian Film maker, James Cameron, becomes the first person to visit Challenger Deep, the deepest point on Earth in over 50 years. Pff, I were there in my last family meal.";
		}		
		else if (levelScript.LEVEL == 4)
		{
			ea = new UnityScript.Lang.Array(5);
			ea[25] = 1;
			ea[55] = 3;
			
			eh = new UnityScript.Lang.Array(5);
			eh[7] = "Spanish unemployment reaches record high, youth unemployment stands at 50%. Yippie! A lot of people to play Train Crisis HD!";	
			eh[46] = "For the first time since 1977 no Pulitzer Prize is awarded for fiction. Come on! Why was my history about a Mayan hero who saved the world from an evil wizard refused?";
			eh[64] = "Mother Earth's day";
		}
		else if (levelScript.LEVEL == 5)
		{
			ea = new UnityScript.Lang.Array(5);
			ea[15] = 1;
			ea[85] = 3;
			
			eh = new UnityScript.Lang.Array(5);
			eh[2] = "Guggenheim Partners make the largest ever purchase of a sports franchise after buying the Los Angeles Dodgers for $2.1 billion.  Have you ever seen so much money in your life?";	
			eh[34] = "The discovery of a missing Mayan calender piece disproves 2012 Armageddon. Are you kidding me?";
			eh[54] = "Chelsea defeat Bayern Munich in penalty shootout to win the UEFA Champion's League. Will the sun receive the sacrifice of Chelsea's players as an offering?";
			eh[76] = "Pope Benedict XVI's butler is arrested for allegedly leaking confidential documents. I remember the Christians in my time... good people... to eat them...";
		}
		else if (levelScript.LEVEL == 6)
		{
			ea = new UnityScript.Lang.Array(5);
			ea[25] = 1;
			ea[55] = 2;
			
			eh = new UnityScript.Lang.Array(5);
			eh[7] = "Tiger Woods' 73rd PGA tour victory equals Jack Nicklaus's record. Great party after the victory!! Mmm full of tigress!";	
			eh[31] = "Los Angeles Kings defeat New Jersey Devils 6-1 in game 6 to win the NHL's Stanley Cup. Oh damnit!... I bet the Blue Jackets!";
			eh[46] = "Coca-Cola begins business in Myanmar after 60 years. Enjoy it the time that remains before the end!";
			eh[61] = "Miami Heat win the 2012 NBA finals after defeating the Oklahoma City Thunder 4 games to one";
		}
		else if (levelScript.LEVEL == 7)
		{
			ea = new UnityScript.Lang.Array(5);
			ea[15] = 1;
			ea[45] = 1;
			
			eh = new UnityScript.Lang.Array(5);
			eh[2] = "Spain's football team crush Italy 4-0 to win UEFA Euro 2012. The Striker Soccer Eurocup App already predicted it";	
			eh[28] = "The American Episcopal Church becomes the first to approve a rite for blessing gay marriages. An example for other religions to follow!";
			eh[73] = "The 2012 Summer Olympics begin. Amazing Phelps! But I would like to see if he can swim surrounded by cocodriles like me....";
		}
		else if (levelScript.LEVEL == 8)
		{
			ea = new UnityScript.Lang.Array(5);
			ea[50] = 2;
			
			
			eh = new UnityScript.Lang.Array(5);
			eh[25] = "Usain Bolt becomes the first person to win the 100m and 200m sprint in back to back Olympics. Pff, he is not, actually it was me!";
			eh[46] = "Julian Assange, Wikileaks founder, is granted political asylum by Ecuador. World is full of criminals, nevertheless, the entire world only wants to arrest the guy who shows the world the true";
			eh[85] = "Banana Spider venom is found to be effective in relieving erectile dysfunction. I hope it will be cheaper than Viagra...";
		}
		else if (levelScript.LEVEL == 9)
		{
			ea = new UnityScript.Lang.Array(5);
			ea[15] = 2;
			ea[85] = 1;
			
			eh = new UnityScript.Lang.Array(5);
			eh[31] = "1.500.000 of people in Barcelona claiming for the independence of Catalonia from Spain";	
			eh[79] = "The Mars Curiosity rover discovers what evidence of a fast-moving streambed-in Mars. Absolutely! I have family living there";
		}
		else if (levelScript.LEVEL == 10)
		{
			ea = new UnityScript.Lang.Array(5);
			ea[25] = 1;
			ea[75] = 2;
			
			eh = new UnityScript.Lang.Array(5);
			eh[19] = "Sébastien Loeb wins the World Rally Championship for the ninth consecutive year. Were the other pilots riding a bycicle?";	
			eh[34] = "The European Union wins the 2012 Nobel Peace Prize, sparking a series of critical commentary. They need the money of the prize!";
			eh[49] = "Lance Armstrong loses a host of endorsements in the wake of his doping scandal. Did he need drugs to bike 200km stages? What a weakling!";
			eh[88] = "Walt Disney purchases Lucasfilm Ltd and its rights for Star Wars and Indiana Jones for $4.05 billion. Weee! We want to know more about Jar Jar Binks!";
		}
		else if (levelScript.LEVEL == 11)
		{
			ea = new UnityScript.Lang.Array(5);
			ea[45] = 1;
			
			eh = new UnityScript.Lang.Array(5);
		}
		else if (levelScript.LEVEL == 12)
		{
			ea = new UnityScript.Lang.Array(5);
						
			eh = new UnityScript.Lang.Array(5);
			eh[40] = "You can save the universe from the prophecy!";
			eh[70] = "Congratulations! You saved the Earth from the Mayan prophecy...";
			eh[79] = "Mayan Christmas for everybody";
		}

		// Both tables are stored at index LEVEL, replacing whatever that index held before.
		levelScript.items[levelScript.LEVEL] = ea;
		levelScript.history[levelScript.LEVEL] = eh;
	}
	
	/// <summary>
	/// Same pattern as setLevelItems1, but for the BAD campaign, with integer values from 1 to 5
	/// and different text. Level 4 has one more text entry than in setLevelItems1.
	/// </summary>
	public virtual void setLevelItems2()
	{
		
		UnityScript.Lang.Array ea = null;
		UnityScript.Lang.Array eh = null;
		if (levelScript.LEVEL == 1)
		{
			ea = new UnityScript.Lang.Array(5);
			
			eh = new UnityScript.Lang.Array(5);
		}
		else if (levelScript.LEVEL == 2)
		{
			ea = new UnityScript.Lang.Array(5);
			ea[30] = 4;
			ea[40] = 5;
			
			
			eh = new UnityScript.Lang.Array(5);
			eh[5] = "RENMETRA Online launches the best seller Train Crisis HD. Maybe the only reason to not destroy the Earth";	
			eh[13] = "Muahaha, The New York Giants won the last Super bowl in Earth's history";
			eh[52] = "Kateri Tekakwitha was the first Native American saint canonised. She declined my offer and didn't want to go out on a date with me";
			eh[76] = "The film The Artist wins five Academy Awards and becomes the first silent film to win since 1927. It is the First and the Last muahaha";
		}
		else if (levelScript.LEVEL == 3)
		{
			ea = new UnityScript.Lang.Array(5);
			ea[15] = 5;
			ea[70] = 4;
			ea[50] = 4;
			
			eh = new UnityScript.Lang.Array(5);
			eh[10] = "Vladimir Putin wins Russian presidency amid vote-fraud claims. Muahaha, the end is near!";	
			eh[37] = "Encyclopedia Britannica announces that it will no longer public printed versions of its encyclopedia. They don't want to waste any more time in the printing office";
			eh[58] = "Disney movie John Carter records one of the largest losses in cinema history with a $200 million dollar write down. Money will not matter anymore in some months";
			eh[76] = "Canadian Film maker, James Cameron, becomes the first person to visit Challenger Deep, the deepest point on Earth in over 50 years. Why did he come back?";
		}
		else if (levelScript.LEVEL == 4)
		{
			ea = new UnityScript.Lang.Array(5);
			ea[25] = 3;
			ea[55] = 2;
			
			eh = new UnityScript.Lang.Array(5);
			eh[7] = "Spanish unemployment reaches record high, youth unemployment stands at 50%. Hold your horses, Spanish Government, not so fast! Not needing to arrive at the Earth's end until December!";	
			eh[25] = "The Lion King becomes highest grossing Broadway show after overtaking The Phantom of the Opera. Psst! I laughed out loud during the stampede... Scar's rules!";
			eh[46] = "For the first time since 1977 no Pulitzer Prize is awarded for fiction. Well done! Who wants fiction when the real end is near?";
			eh[64] = "Mother Earth's day";
		}
		else if (levelScript.LEVEL == 5)
		{
			ea = new UnityScript.Lang.Array(5);
			ea[15] = 5;
			ea[85] = 5;
			
			eh = new UnityScript.Lang.Array(5);
			eh[2] = "Guggenheim Partners make the largest ever purchase of a sports franchise after buying the Los Angeles Dodgers for $2.1 billion.The seller has only 7 months to spend all the money!";	
			eh[34] = "The discovery of a missing Mayan calender piece disproves 2012 Armageddon. Who cares? It's just a fake for sure!";
			eh[54] = "Chelsea defeat Bayern Munich in penalty shootout to win the UEFA Champion's League. Finally Abramóvich gave his agreement to devastate life on Earth";
			eh[76] = "Pope Benedict XVI's butler is arrested for allegedly leaking confidential documents. Great! the Holy Inquisition comes back to persecute him";
		}
		else if (levelScript.LEVEL == 6)
		{
			ea = new UnityScript.Lang.Array(5);
			ea[25] = 4;
			ea[55] = 4;
			
			eh = new UnityScript.Lang.Array(5);
			eh[7] = "Tiger Woods' 73rd PGA tour victory equals Jack Nicklaus's record. Aww poor Jack Nicklau! he lost his record 6 months before the armageddon!";	
			eh[31] = "Los Angeles Kings defeat New Jersey Devils 6-1 in game 6 to win the NHL's Stanley Cup. I love Stanley Cup's celebrations. These are always like little Apocalypses";
			eh[46] = "Coca-Cola begins business in Myanmar after 60 years. Watching the end of the world without pouring a glass of coca-cola for yourself is just impossible!";
			eh[61] = "Miami Heat win the 2012 NBA finals after defeating the Oklahoma City Thunder 4 games to one. Woww, on the buzzer!";
		}
		else if (levelScript.LEVEL == 7)
		{
			ea = new UnityScript.Lang.Array(5);
			ea[15] = 1;
			ea[45] = 4;
			
			eh = new UnityScript.Lang.Array(5);
			eh[2] = "Spain's football team crush Italy 4-0 to win UEFA Euro 2012. The last match for Spanish players...";
			eh[28] = "The American Episcopal Church becomes the first to approve a rite for blessing gay marriages. Who wants to get married when the end of the world is just around the corner?";
			eh[73] = "The 2012 Summer Olympics begin. I love women's beach volleyball. What a shame I missed it!";
		}
		else if (levelScript.LEVEL == 8)
		{
			ea = new UnityScript.Lang.Array(5);
			ea[50] = 2;
			
			
			eh = new UnityScript.Lang.Array(5);
			eh[25] = "Usain Bolt becomes the first person to win the 100m and 200m sprint in back to back Olympics. Meh, he won't be able to run away from the apocalypse!";
			eh[46] = "Julian Assange, Wikileaks founder, is granted political asylum by Ecuador. Hurry up and show all the leaks before 21th december!";
			eh[85] = "Banana Spider venom is found to be effective in relieving erectile dysfunction. Too late! The end is coming!";
		}
		else if (levelScript.LEVEL == 9)
		{
			ea = new UnityScript.Lang.Array(5);
			ea[15] = 2;
			ea[85] = 4;
			
			eh = new UnityScript.Lang.Array(5);
			eh[31] = "1.500.000 of people in Barcelona claiming for the independence of Catalonia from Spain. Hurry up because the end of all things is coming!";	
			eh[79] = "The Mars Curiosity rover discovers what evidence of a fast-moving streambed-in Mars. Come on! Flee the Earth and go there!";
		}
		else if (levelScript.LEVEL == 10)
		{
			ea = new UnityScript.Lang.Array(5);
			ea[25] = 2;
			ea[75] = 5;
			
			eh = new UnityScript.Lang.Array(5);
			eh[19] = "Sébastien Loeb wins the World Rally Championship for the ninth consecutive year. Congratulations! But this will be your last championship...";	
			eh[34] = "The European Union wins the 2012 Nobel Peace Prize, sparking a series of critical commentary. What does peace mean?";
			eh[49] = "Lance Armstrong loses a host of endorsements in the wake of his doping scandal. Ufff, For just 2 months he cannot be the best cyclist of all time!";
			eh[88] = "Walt Disney purchases Lucasfilm Ltd and its rights for Star Wars and Indiana Jones for $4.05 billion. Muahaha, after this new for Star Wars fans today is the end of the world!";
		}
		else if (levelScript.LEVEL == 11)
		{
			ea = new UnityScript.Lang.Array(5);
			ea[45] = 4;
			ea[70] = 1;
			
			eh = new UnityScript.Lang.Array(5);
		}
		else if (levelScript.LEVEL == 12)
		{
			ea = new UnityScript.Lang.Array(5);
			ea[10] = 1;
			ea[45] = 1;
			ea[60] = 3;
			eh = new UnityScript.Lang.Array(5);
			eh[40] = "The prophecy is comming!";
			eh[80] = "WTF!! Why the Earth is still here!! Arrgggggg";
		}
		
		levelScript.items[levelScript.LEVEL] = ea;
		levelScript.history[levelScript.LEVEL] = eh;
	}
}
