/*
 * Runs the sun each frame. Its scale steps one unit per frame toward sizeTarget, which grow and
 * shrink change. It collects nearby objects tagged "item" as power-ups, orbits the Earth child and
 * turns the shield. While fusrodahMode is set, it sweeps an expanding shockwave over objects
 * tagged "Respawn". Once sizeTarget passes maxSize, the sun turns into a supernova: it shrinks two
 * units per frame, explodes once, ends the game through globals and records the result. Start must
 * run before Update, because Update uses the child objects, clips and textures that Start caches.
 */
using UnityEngine;
using System;

[Serializable]
public class SunRules : MonoBehaviour {

	public float G = 5;
	/// <summary>
	/// Degrees turned about Y on each frame that is not in supernova.
	/// </summary>
	public float rotacio = 0.5f;
	
	/// <summary>
	/// Once sizeTarget.x goes past this, the supernova starts; at 85% of it (425 for 500) the
	/// electricity emitter switches on.
	/// </summary>
	public int maxSize = 500;
	private Globals globals;
	/// <summary>
	/// Starts at the rigidbody mass and is then only changed by grow and shrink.
	/// </summary>
	public float massTarget;
	/// <summary>
	/// Scale the sun steps toward in Update; only the x component is compared.
	/// </summary>
	public Vector3 sizeTarget = new Vector3(0,0,0);

	public bool isSuperNova;
	/// <summary>
	/// Set when the explosion runs, so the explosion and end-of-game steps happen only once.
	/// </summary>
	public bool isSuperNovaTotal;
	public bool fusrodahMode=false;

	public GameObject explPrefab;
	
	protected AudioClip bombClip;
	protected AudioClip screamClip ;
	protected AudioClip fusrodahClip;	
	protected AudioClip burgerClip;	
	protected AudioClip iceClip;	


	/// <summary>
	/// Reused for each item distance; z is zeroed, so contact is measured in the XY plane.
	/// </summary>
	private Vector3 dist = new Vector3(0,0,0);
	private Item itemScript;
	private ParticleEmitter electricityEmitter;
	private GameObject earth;
	private GameObject shield;
	private GameObject fusrodah;
	private GameObject ice_particles;
	private GameObject cocos1; 
	private GameObject cocos2; 
	private GameObject cocos3; 

	//TIMES
	private CrumpleMesh sunShakeScript;
	public int shakeTime=2;
	/// <summary>
	/// -1 means no shake is pending; explosionShake stores the whole second the shake began.
	/// </summary>
	private int startShakeTime=-1;
	public bool hasShield=false;
	/// <summary>
	/// Counts grow calls absorbed while shielded; resets to 0 when it reaches
	/// Item.SHIELD_PROTECTION.
	/// </summary>
	private int shield_hits=0; //0, 1, 2
	public bool hasCocos=false;
	public int cocos_start_time=-1;
	public bool hasIceSpeed=false;

	//COLORS
	private Color red= new Color(1.0f, 0.275f, 0, 1);
	private Color green= new Color(0, 1.0f, 0, 1);
	private Color purple= new Color(1, 0, 1, 1);
	private Color white = new Color(1, 1, 1, 1);
	private Texture iceTexture;
	private Texture fireTexture;


	/// <summary>
	/// Orbit angle in radians, advanced by earthSpeed each frame and wrapped into [0, 2π).
	/// </summary>
	private float earthAngle;
	private float earthSpeed = 0.05f;

	/// <summary>
	/// Seconds since the current shockwave began; the wave reaches fusrodahMagnitude at
	/// fusrodahMaxTime.
	/// </summary>
	private float fusrodahTime =0;
	private float fusrodahMagnitude;
	private float fusrodahMaxTime = 0.45f;


	public virtual void Start(){

		// The targets start equal to the current mass and scale, so the sun does not resize until
		// something calls grow or shrink.
		massTarget = rigidbody.mass;
		sizeTarget = transform.localScale;
		bombClip = Resources.Load("audio/greatbomb", typeof(AudioClip)) as AudioClip;
		screamClip = Resources.Load("audio/scream", typeof(AudioClip)) as AudioClip;
		fusrodahClip = Resources.Load("audio/fusrodah", typeof(AudioClip)) as AudioClip;
		burgerClip=Resources.Load("audio/burger", typeof(AudioClip)) as AudioClip;
		iceClip=Resources.Load("audio/ice", typeof(AudioClip)) as AudioClip;
		sunShakeScript = transform.gameObject.GetComponent<CrumpleMesh>();
		electricityEmitter = transform.Find("electricity").particleEmitter;
		earth=transform.Find("Earth").gameObject;
		shield=transform.Find("shield_orb").gameObject;
		fusrodah = transform.Find("fusrodah").gameObject;
		ice_particles = transform.Find("ice_particles").gameObject;
		cocos1 = transform.Find("cocos1").transform.Find("comet_fus").gameObject;
		cocos2 = transform.Find("cocos2").transform.Find("comet_fus").gameObject;
		cocos3 = transform.Find("cocos3").transform.Find("comet_fus").gameObject;

		iceTexture	= Resources.Load("sun_df_ice") as Texture;
		fireTexture	= Resources.Load("sun_df") as Texture;

		// globals stays null when there is no "globals" object; only the end-of-game and
		// finishTime paths check for that.
		if(GameObject.Find("globals")) globals=GameObject.Find("globals").GetComponent<Globals>();
		// Power-up visuals stay hidden until the matching item is collected.
		shield.active=false;
		cocos1.active=false;
		cocos2.active=false;
		cocos3.active=false;
		fusrodah.particleEmitter.emit=false;
		ice_particles.particleEmitter.emit=false;
	}


	public virtual void Update(){

		// Earth and shield are positioned before anything else, from the current scale.
		updateEarth();
		updateItems();

		if(fusrodahMode)
			fusrodahDestruction();

		// Done every frame, so clearing hasCocos is enough to hide the comets.
		if(!hasCocos){
			cocos1.active=false;
			cocos2.active=false;
			cocos3.active=false;
		}

		// Restores the fire texture on every frame the ice power-up is inactive.
		if(!hasIceSpeed){ 
			ice_particles.particleEmitter.emit=false;
			renderer.materials[0].mainTexture = fireTexture;
		}
				

		


		if(isSuperNova){
			// animacio super nova! 

			if(transform.localScale.x>0){	
				// Each frame takes 2 off the scale, shortens the light by 4 and adds 50 to the
				// mass; a scale of 100 reaches 0 after 50 frames.
				Vector3 scale = transform.localScale;
				scale.x = transform.localScale.x-2;
				scale.y = transform.localScale.y-2;
				scale.z = transform.localScale.z-2;
				transform.localScale = scale;
				light.range=light.range-4;
				rigidbody.mass=rigidbody.mass+50;

				// Below 80, time slows with the scale: 0.6 + 40/200 = 0.8 at scale 40, down to 0.6
				// at 0.
				if(transform.localScale.x<80)
					Time.timeScale = 0.6f+transform.localScale.x/200;

			}
			// Uses <= because the step of 2 can go past zero, for example from 1 to -1.
			if(transform.localScale.x<=0){//explotar en batzuts!

				if (!isSuperNovaTotal){
					Time.timeScale = 0.6f;
					createExplosion();
					this.isSuperNovaTotal =true;   
					renderer.enabled = false;
					light.enabled = false; 
					electricityEmitter.emit=false;
					if (globals != null) { 
						globals.END_GAME = true;

						PlayerPrefs.SetFloat("play_acumulatedTime",globals.acumulatedTime+globals.displayTime);
						
						// level stays 2 unless globals.level is below 1; in the BAD campaign, a
						// displayTime of 10 or less meets all three achievement thresholds.
						int level=2; // dolenta
						if(globals.level<1){
							if(globals.campaign.LEVEL==Campaign.BAD){
								if(globals.displayTime<=31)
									globals.startShowLogro(Logros.guanyar_dolent1);
								if(globals.displayTime<=59)
									globals.startShowLogro(Logros.guanyar_dolent2);
								if(globals.displayTime<=10)
									globals.startShowLogro(Logros.guanyar_dolent10dies);
							}
							level = 1; // bona
						}
						mobileIntegration.setRecordMobile(globals.campaign.LEVEL, level, globals.finishTime);
					}
				}
			}	

		}
		else{//no super nova
			
			// Ends an explosion shake once shakeTime seconds have passed since it began, and puts
			// the crumple scale back to its resting 0.08.
			if(startShakeTime>0 && Time.timeSinceLevelLoad > shakeTime+startShakeTime){				
				startShakeTime = -1;
				sunShakeScript.scale=0.08f;
			}
			
			transform.Rotate(0,rotacio,0);		

			//controling size --------------------

			if(sizeTarget.x < 100){ //sun never reduces under 100
				sizeTarget.x = 100;
				sizeTarget.y = 100;
				sizeTarget.z = 100;
				light.range=200;

			}
			else if (sizeTarget.x > transform.localScale.x){ 
			
				Vector3 scale = transform.localScale;
				// The int cast truncates, so the scale moves in whole units; 120.5 becomes 121.
				scale.x = (int)(transform.localScale.x+1);
				scale.y = (int)(transform.localScale.y+1);
				scale.z = (int)(transform.localScale.z+1);			
				transform.localScale = scale;

			} else if (sizeTarget.x < transform.localScale.x) { 
				Vector3 scale = transform.localScale;
				scale.x = (int)(transform.localScale.x-1);
				scale.y = (int)(transform.localScale.y-1);
				scale.z = (int)(transform.localScale.z-1);
				transform.localScale = scale;

			}

			
			light.range = 2*transform.localScale.x;//ajust light to scale

			// This tests the target, not the shown scale, so the supernova starts on the frame an
			// item pushes the target past maxSize.
			if (sizeTarget.x > maxSize){
				isSuperNova = true;
				if (globals != null) globals.finishTime = (int)Time.timeSinceLevelLoad;
			}

			// Checking emit first means the scream plays only when electricity switches from off
			// to on.
			if ((sizeTarget.x/maxSize) >= 0.85f && !electricityEmitter.emit) {
				electricityEmitter.emit = true;
				if(globals.state_fx) 
					AudioSource.PlayClipAtPoint(screamClip, transform.position);	
			}
			else if ((sizeTarget.x/maxSize) < 0.85f)
				electricityEmitter.emit = false;


			// destroy items if sun near
			GameObject[] items = GameObject.FindGameObjectsWithTag("item");
			foreach (GameObject item in items){ 

				// distancia del sol a l'item
				dist.x = item.transform.position.x-transform.position.x;
				dist.y = item.transform.position.y-transform.position.y;
				dist.z = 0;
				
			
				if(dist.magnitude!=0){// no es a ella pm...
					// Contact means the centres are closer than the sum of the radii plus 1; a sun
					// of scale 100 and an item of scale 20 touch below 61.
					if(dist.magnitude < item.transform.localScale.x/2+transform.localScale.x/2+1){					
						
						itemScript = item.GetComponent<Item>(); 
						
						//fer el proceso de cada item: text, music

						if(itemScript.type==Item.TYPE_SHIELD){ 
							hasShield=true;
							shield.active=true;
							if(!globals.isTutorial)
								globals.startShowLogro(Logros.shield);
						}else if (itemScript.type==Item.TYPE_COCOS){
							hasCocos=true;
							cocos_start_time=(int)Time.timeSinceLevelLoad;
							// Color.Lerp clamps t, so once Time.time reaches 1 this sets the light
							// fully to purple.
							light.color=Color.Lerp(light.color, purple, Time.time);	
							cocos1.active=true;
							cocos2.active=true;
							cocos3.active=true;
							if(!globals.isTutorial)
								globals.startShowLogro(Logros.cocos);
						}
						else if (itemScript.type==Item.TYPE_FUSRODAH){
							fusrodahMode=true;
							fusrodahTime=0;
							// The wave's final radius is the sun's radius plus Item.VITAL_RADIUS.
							fusrodahMagnitude = transform.localScale.x/2+Item.VITAL_RADIUS;
							if(globals.state_fx) 
								AudioSource.PlayClipAtPoint(fusrodahClip, transform.position);												
							fusrodah.particleEmitter.emit=true;
							if(!globals.isTutorial)
								globals.startShowLogro(Logros.fusrodah);
						}
						else if (itemScript.type==Item.TYPE_ICE){
							hasIceSpeed=true;
							light.color=Color.Lerp(light.color, white, Time.time);
							if(globals.state_fx) 
								AudioSource.PlayClipAtPoint(iceClip, transform.position);
							renderer.materials[0].mainTexture = iceTexture;
							ice_particles.particleEmitter.emit=true;
							if(!globals.isTutorial)
								globals.startShowLogro(Logros.ice);
							
						}
						else if (itemScript.type==Item.TYPE_BURGER){
							// Burgers go through grow, so an active shield absorbs them as well.
							grow(100,item.transform.localScale/2);
							if(globals.state_fx) 
								AudioSource.PlayClipAtPoint(burgerClip, transform.position);
							if(!globals.isTutorial)
								globals.startShowLogro(Logros.burger);
							
		
						}


						// Every touched item is destroyed and scores one point, whatever its type.
						DestroyObject(item.gameObject);
						

						globals.itemPoints = globals.itemPoints +1;
						
						
					}
				}
			}// for all items

		}// end if not supernova


}

public virtual void createExplosion(){

	if(globals.state_fx) 
		AudioSource.PlayClipAtPoint(bombClip, transform.position);
	Instantiate(explPrefab, transform.position, Quaternion.identity);
}

/// <summary>
/// Doubles the crumple scale from 0.08 to 0.16; Update puts it back after shakeTime seconds.
/// </summary>
public virtual void explosionShake(){
	startShakeTime = (int)Time.timeSinceLevelLoad;
	sunShakeScript.scale=0.16f;
}

/// <summary>
/// While shielded, a call uses up one shield hit and counts a destroyed planet instead of growing;
/// the shield drops after Item.SHIELD_PROTECTION hits.
/// </summary>
public virtual void grow(float mass, Vector3 scale){
	if(hasShield){
	shield_hits++;	//does not grow
		if(shield_hits>=Item.SHIELD_PROTECTION){
			hasShield=false;
			shield_hits=0;
			shield.active=false;
			
		}
		globals.destroyedPlanets= globals.destroyedPlanets+1;
		return;
	}

	// Only the targets change here; Update then moves the shown scale one unit per frame.
	sizeTarget=sizeTarget+scale;
	massTarget=massTarget+mass;
	light.color=Color.Lerp(light.color, red, Time.time);	


}

/// <summary>
/// Has no shield check; a negative result is caught by the floor of 100 in Update.
/// </summary>
public virtual void shrink(float mass, Vector3 scale){
	sizeTarget=sizeTarget-scale;
	massTarget=massTarget-mass;		

	globals.itemPoints = globals.itemPoints +1;
}

/// <summary>
/// The Earth circles the sun in the XZ plane at radius scale+35 (135 for scale 100) and keeps the
/// sun's y.
/// </summary>
public virtual void updateEarth(){ // earth moving around the sun


		earthAngle+= earthSpeed;
		earthAngle%=2*Mathf.PI;


		//earth pos
		float x = transform.position.y;
		Vector3 earthPosition  = earth.transform.position;
		earthPosition.y = x;
		earth.transform.position=earthPosition;

		x =transform.position.x+ Mathf.Cos(earthAngle)*(transform.localScale.x+35);
		earthPosition  = earth.transform.position;
		earthPosition.x = x;
		earth.transform.position=earthPosition;

		x =transform.position.z+ Mathf.Sin(earthAngle)*(transform.localScale.x+35);
		earthPosition  = earth.transform.position;
		earthPosition.z = x;
		earth.transform.position=earthPosition;			

		earth.light.range=transform.localScale.x*earth.transform.localScale.x+20;

}

/// <summary>
/// The result is a rotation about Y of minus the Earth's orbit angle, turned from radians into
/// degrees, so the shield follows the orbit in the opposite direction.
/// </summary>
public virtual void updateItems(){
	

		


		float x=0;
		Quaternion rotation = shield.transform.rotation;
		rotation.x=x;
		shield.transform.rotation=rotation;
		x = -earthAngle;
		rotation = Quaternion.AngleAxis(x*Mathf.Rad2Deg, new Vector3(0,1,0));
		shield.transform.rotation=rotation;

		x=0;
		rotation = shield.transform.rotation;
		rotation.z=x;
		shield.transform.rotation=rotation;
		

}


/// <summary>
/// The wave radius grows linearly from 0 to fusrodahMagnitude over fusrodahMaxTime; with a
/// magnitude of 60, the radius at 0.225 s is 30. A planet is hit when its near edge is inside that
/// radius.
/// </summary>
public virtual void fusrodahDestruction(){

	GameObject[] planets = GameObject.FindGameObjectsWithTag("Respawn");
	int destroyed=0;

	Vector3 dist = new Vector3(0,0,0);
	
	if(planets.Length>0){


		for (int i=0; i < planets.Length; ++i){
		    GameObject planet = planets[i];

			Gravitable planetScript = planet.GetComponent<Gravitable>(); 

			// distancia del fusrodah
			dist.x = planet.transform.position.x-transform.position.x;
			dist.y = planet.transform.position.y-transform.position.y;
			dist.z = 0;
			
	
			if(dist.magnitude-planet.transform.localScale.x/2 < fusrodahMagnitude*(fusrodahTime/fusrodahMaxTime)){					
			

				planetScript.createExplosion(planet.transform.position);

				// Hits alternate: the first, third and so on are destroyed, and the others are
				// moved by movePlanet.
				if(destroyed%2==0)
					DestroyObject(planet.gameObject);
				else
					planetScript.movePlanet(planet.transform);

				destroyed++;
			
			}// in circle vital

		}


		globals.destroyedPlanets= globals.destroyedPlanets+destroyed;
	}//if hi ha planetes


	// The timer advances after the checks, so the first frame tests a radius of 0; the mode ends
	// once 0.45 s have built up.
	fusrodahTime+=Time.deltaTime;
	if(fusrodahTime>= fusrodahMaxTime){
		fusrodahMode=false;
		fusrodah.particleEmitter.emit=false;
	}



}

}//class
