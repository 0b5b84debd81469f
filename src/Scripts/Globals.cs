using UnityEngine;
using System.Collections;
using JS = UnityScript.Lang;
/// <summary>
/// Per-match controller: spawning, sun movement, the in-game date, the pause and end menus, and
/// achievements. It keeps itself across loads. Entrance destroys it, and restartMatch removes it
/// before reloading.
/// </summary>
[System.Serializable]
public class Globals : DefaultGUI {

  private GUIStyle buttonstyle;
  private GameObject sun;
  /// <summary>
  /// While below 1, spawning runs and the pause button is shown.
  /// </summary>
  public int finishTime = -1;
  private SunRules sunScript;
  /// <summary>
  /// Spawn periods in seconds of level time. A spawn happens when the elapsed second is a multiple
  /// of the period, so 4 gives seconds 4, 8, 12 and so on. Second 0 never fires, because lastSecond
  /// already starts at 0.
  /// </summary>
  public float planetFreq = 4;
  public float cometFreq = 30;
  public float holeFreq = 60;
  public int startTime;
  /// <summary>
  /// -1 means no end date (endless). Levels set it from the Level object.
  /// </summary>
  private int endTime = -1;

  public GameObject planetPrefab;
  public GameObject cometPrefab;
  public GameObject holePrefab;
  public GameObject[] itemPrefabs;

  private int lastSecond;

  public Camera camaraPrincipal;

  private string mode;

  private Texture tex_history_back;
  private Texture tex_history_man;
  private Rect rect_history_back;
  private Rect rect_history_text;
  private Rect rect_history_man;

  private float wbut;
  private float hbut;

  private Level levelScript;

  /// <summary>
  /// Real seconds per in-game day: 1 in endless, 3 for levels. For example, startTime 100 after 7 s
  /// gives day 100 + 7/3 = 102, using integer division.
  /// </summary>
  private int timeMultiplierLevels = 1;

  public bool END_GAME = false;

  public GUIStyle pauseButton;
  public bool PAUSE = false;

  private Color red = new Color(1.0f,0.275f,0,1);
  private Color green = new Color(0,1,0,1);
  private Color purple = new Color(1,0,1,1);
  public int planetHits = 0;
  public int itemPoints = 0;
  public int destroyedPlanets = 0;


  public int playedTime  = 0;


  public int level = -1;
  public Campaign campaign;
  public int playerSideMode = 0;

  private float hhistory_back;
  private float hhistory_man;

  private Rect rect_menu;
  private Texture menu_background;

  private Texture tex_time;
  private Rect rect_time;
  [System.NonSerialized]
  public static JS.Array monthList = new JS.Array("Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Set", "Oct", "Nov", "Dec");
  [System.NonSerialized]
  public static int[] monthDays = {31, 29, 31, 30, 31,30,31,31,30,31,30,31};
  private float wMenuBut;
  private float time_size;
  private float time_x;

  private bool show_loser = false;
  private Texture loser_background;
  private Rect loser_rect;
  private Rect cocos_rect;

  // Extra items
  private Texture tex_item1;
  private Texture tex_item2;
  private Texture tex_item3;
  private Texture tex_item4;
  private Texture tex_item5;
  private Rect rect_item;

  private float endButtonX;
  private float endButtonY;

  public float displayTime;

  public float acumulatedTime;

  public bool isTutorial;

  public JS.Array googleScores;
  public int nextMax = 0;
  public string nextName = "";
  public GamesImage nextImage;
  public Rect rect_user;
  public Rect rect_welcome;

  private bool showHistoryMessage;
  private int historyMessageEndTime = -1;
  private string historyMessageText = "";

  private float alpha_cocos = 1;
  private bool alpha_cocos_dir;

  private int totalDaysSinceLastMonth;
  private int thisMonth;

  /// <summary>
  /// Each entry is a texture resource name and a size. The size becomes the planet's scale and mass
  /// and the base of its light range.
  /// </summary>
  public JS.Array planetsList = new JS.Array(
    new JS.Array("earth", 85),
    new JS.Array("jupiter", 110),
    new JS.Array("moon", 75),
    new JS.Array("mars", 75),
    new JS.Array("mercury", 90),
    new JS.Array("pluton", 75),
    new JS.Array("saturn", 100));

  public override void CustomStart() {

    GameObject cpgn = GameObject.Find("campaign");
    if(cpgn) campaign = cpgn.GetComponent("Campaign") as Campaign;
    DontDestroyOnLoad(cpgn);
    DontDestroyOnLoad(gameObject);

    GameObject music = GameObject.Find("music");
    if(music) Destroy(music);
    music = GameObject.Find("music(Clone)");
    if(music) Destroy(music);

    sun = GameObject.Find("Sun");
    sunScript = sun.GetComponent(typeof(SunRules)) as SunRules;

    mode = PlayerPrefs.GetString("control", "accelerometer");

    Time.timeScale = 1;

    // Decided by the component on the main camera. It controls the ad and which scene restartMatch
    // loads.
    isTutorial =  camaraPrincipal.transform.GetComponent("Tutorial") != null ||  camaraPrincipal.transform.GetComponent("TutorialKill") != null;

    tex_time = Resources.Load("Textures/5_ingame_date_bg") as Texture;

    buttonstyle = new GUIStyle();
    buttonstyle.normal.textColor = Color.white;
    buttonstyle.alignment = TextAnchor.MiddleCenter;

    // A "level" object means a campaign level. Without one, the match is endless and unlocks the
    // endless achievement.
    if(GameObject.Find("level") != null) {
      levelScript = GameObject.Find("level").GetComponent(typeof(Level)) as Level;
      setLevelFeatures();
    }else {
      startShowLogro(Logros.jugar_endless);
    }

    acumulatedTime = PlayerPrefs.GetFloat("play_acumulatedTime", 0);

    tex_history_back = Resources.Load("Textures/button") as Texture;
    tex_history_man  = Resources.Load("Textures/5_ingame_msg_wizard") as Texture;
    // wbut is scratch space for several unrelated values here. Only the half-screen width set
    // further down is used by CustomGUI.
    wbut = tex_history_back.height / (float)tex_history_back.width;
    hhistory_back = wbut * Screen.width * 0.5f;
    // The history panel starts 10 px below the screen and slides in when a message is due.
    rect_history_back = new Rect(Screen.width * 0.2f, Screen.height + 10, Screen.width * 0.6f, hhistory_back);
    rect_history_text = new Rect(rect_history_back.x + rect_history_back.width*0.025f, rect_history_back.y + rect_history_back.height*0.025f, rect_history_back.width*0.95f, rect_history_back.height*0.95f);
    hhistory_man = tex_history_man.height * sProp;
    rect_history_man = new Rect(rect_history_back.x + rect_history_back.width - tex_history_man.width * sProp*0.2f, Screen.height + 10, tex_history_man.width * sProp, tex_history_man.height * sProp);

    AudioListener.volume = 1.0f;
    if(!state_music) audio.Stop();

    menu_background = Resources.Load("Textures/6_pause") as Texture;
    wbut = Screen.height * menu_background.width / menu_background.height;
    rect_menu = new Rect(-(wbut - Screen.width)/2, 0, wbut, Screen.height);
    wMenuBut = wProp * 150;

    wbut = Screen.height / (float) menu_background.height;
    rect_time = new Rect((Screen.width - sProp * tex_time.width)/2,0 , sProp * tex_time.width, sProp * tex_time.height);
    time_size = sProp*tex_time.width * 0.130f;
    time_x = Screen.width*0.5f - time_size*2.5f;

    cocos_rect = new Rect(0, 0, Screen.width/2-150*wProp, 80*wProp);

    // level is only set by setLevelFeatures above, so that call must come first for this branch to
    // choose campaign artwork.
    if(level < 0) {
      if(campaign.LEVEL == Campaign.GOOD) {
        loser_background = Resources.Load("Textures/7_level_lose_endless_warrior_bg") as Texture;
      }else {
        loser_background = Resources.Load("Textures/7_level_lose_endless_wizard_bg") as Texture;
      }

      endButtonX = Screen.width*0.5f - wProp*225;
      endButtonY = wProp*325;
    }else {
      if(campaign.LEVEL == Campaign.GOOD) {
        loser_background = Resources.Load("Textures/7_level_lose_warrior_bg") as Texture;
      }else {
        loser_background = Resources.Load("Textures/7_level_lose_wizard_bg") as Texture;
      }

      endButtonX = Screen.width*0.5f - wMenuBut;
      endButtonY = wProp*250;
    }

    float w_end = Screen.height * loser_background.width / loser_background.height;
    loser_rect = new Rect(-(w_end - Screen.width)/2, 0, w_end, Screen.height);

    rect_item =  new Rect(wProp*10,Screen.height-60*wProp, 50*wProp, 50*wProp);
    tex_item1 = Resources.Load("Textures/power_up_shield_icon") as Texture;
    tex_item2 = Resources.Load("Textures/power_up_cocos_icon") as Texture;
    tex_item3  = Resources.Load("Textures/power_up_fus_icon") as Texture;
    tex_item4 = Resources.Load("Textures/power_up_ice_icon") as Texture;
    tex_item5 = Resources.Load("Textures/power_up_burguer_icon") as Texture;
    // One-use extra items reset each match. Index 0 is never used.
    for(int i = 0; i < used_extra_items.Length; i++) used_extra_items[i] = false;

    wbut    = Screen.width/2;
    hbut    = wbut/4;

    if(!isTutorial) mobileIntegration.showAd();

    mobileIntegration.trackPageView(Application.loadedLevelName);

    int j = 0;

    rect_user = new Rect(10*wProp,10*wProp,wProp*60,wProp*60);
    rect_welcome = new Rect(80*wProp, 10*wProp, wProp*500, wProp*60);

    if(mobileIntegration.isLoggedGames()) {
      string scores = mobileIntegration.getLeaderboardMetaDataFriendsGame();
      // A single score can arrive as an object rather than a list, so it is wrapped into an array
      // below.
      JS.Array leaderboards = JSONParse.JSONParse(scores)as JS.Array;
      j = 0;
      for(; j < leaderboards.length; j++ ) {
        Hashtable ht = (Hashtable)leaderboards[j];
        if(Equals(ht["id"], mobileIntegration.LEADERBOARD_ID_WARRIOR_ENDLESS)) {
          if(!(ht["scores"] is JS.Array)) {
            googleScores = new JS.Array();
            googleScores.Add(ht["scores"]);
          }else {
            googleScores = ht["scores"] as JS.Array;
          }

          break;
        }
      }
      setNextScorer();
    }

  }

  /// <summary>
  /// Finds the lowest leaderboard score strictly above the current target. The local nextMax holds
  /// an index and hides the field. For example, with target 50 and scores 40, 80 and 120, the
  /// target becomes 80.
  /// </summary>
  public virtual void setNextScorer() {
    int nextMax = -1;
    int min = 999999999;
    if(googleScores==null) return;

    for(int j = 0; j < googleScores.length; j++) {
      Hashtable score = (Hashtable) googleScores[j];
      if(score==null || score["score"]==null) {
        continue;
      }

      // Concatenating with "" accepts both numbers and strings. Non-numeric text throws
      // FormatException.
      int maxScoreObtained = int.Parse(score["score"]+"");
      if(this.nextMax < maxScoreObtained &&
         min > maxScoreObtained) {
        nextMax = j;
        min = maxScoreObtained;
      }
    }

    if( nextMax >= 0 && googleScores[nextMax] != null) {

      Hashtable score = (Hashtable) googleScores[nextMax];
      if(score["rank"]!=null &&
         score["name"]!=null &&
         score["icon"]!=null )
      {

      this.nextMax = min;
      this.nextName = "Next score:\n"+score["rank"]+" "+score["name"];
      nextImage = new GamesImage(rect_user, (string) score["icon"]);
      }
    }else if(googleScores.length > 1) {
      // With no higher score left and more than one entry, the player is shown as the record
      // holder.
      this.nextMax = 0;
      this.nextName = "Record!";
      nextImage = new GamesImage(rect_user, PlayerPrefs.GetString("player_image",""));
    }
  }

  public override void CustomUpdate() {

    moveSun();

    // Integer division before adding, so the day only advances every timeMultiplierLevels seconds.
    displayTime = lastSecond/timeMultiplierLevels + startTime;

    // The block runs once per change of whole second, and not after the match has ended.
    if(!END_GAME && (int)Time.timeSinceLevelLoad != lastSecond && finishTime < 1) {
      lastSecond = (int)Time.timeSinceLevelLoad;
      if(finishTime < 1) {
        if(lastSecond % planetFreq == 0) createPlanet();
        if(lastSecond % cometFreq == 0) createComet();
        if(lastSecond % holeFreq  == 0) createHole();
      }

      // The level ends when the in-game day reaches endTime. Only the good side stores its best
      // level here. The other side stores it in showLoserMenu.
      if(endTime > 0 && startTime+lastSecond/timeMultiplierLevels >= endTime && levelScript != null) {
        if(campaign.LEVEL == Campaign.GOOD && (levelScript.LEVEL > PlayerPrefs.GetInt(campaign.LEVEL+"_best_level", 0))) PlayerPrefs.SetInt(campaign.LEVEL+"_best_level", levelScript.LEVEL);

        END_GAME = true;
        // END_GAME blocks re-entry, so the played days are added only once.
        PlayerPrefs.SetFloat("play_acumulatedTime", acumulatedTime+displayTime);
      }

      // Creacion de items (solo si estamos en el juego de la campaña)
      if(levelScript!=null) {
        checkItemsCreation();
      }

      // Lerp clamps t to 1, so after the first second of play the light simply returns to red, or
      // to green with a shield.
      if(sunScript.hasCocos && sunScript.cocos_start_time + Item.COCOS_TIME <= lastSecond) {
        sunScript.hasCocos = false;
        sunScript.cocos_start_time = -1;
        if(!sunScript.hasShield) sun.light.color = Color.Lerp(purple, red, Time.time);
        else sun.light.color = Color.Lerp(purple, green, Time.time);
      }

      // LOGROS
      if(displayTime > 366)
        startShowLogro(Logros.jugar_1any);
      // Thresholds count in-game days at 366 per year: 732 is two years and 36600 is a hundred.
      if(displayTime > 732)
        startShowLogro(Logros.jugar_2anys);

      if(displayTime + acumulatedTime > 366)
        startShowLogro(Logros.jugar_1any_total);
      if(displayTime + acumulatedTime > 1830)
        startShowLogro(Logros.jugar_5anys_totals);
      if(displayTime + acumulatedTime > 3660)
        startShowLogro(Logros.jugar_10anys_totals);
      if(displayTime + acumulatedTime > 36600)
        startShowLogro(Logros.jugar_100anys_totals);

      // Once the current target is passed, the next higher score is chosen.
      if(mobileIntegration.isLoggedGames() && nextMax > 0 && displayTime > nextMax) {
        setNextScorer();
      }
    }

    //显示温馨提示
    if(!END_GAME && showHistoryMessage) {
      // The panel slides at 200 px per second until fully shown, and back off the screen
      // otherwise.
      if(rect_history_back.y > Screen.height-hhistory_back) {
        rect_history_back.y -= 200 * Time.deltaTime;
        rect_history_text.y = rect_history_back.y + rect_history_back.height*0.025f;
      }

      if(rect_history_man.y > Screen.height - hhistory_man)
        rect_history_man.y -= 200 * Time.deltaTime;
    }else {
      if(rect_history_back.y < Screen.height) {
        rect_history_back.y += 200 * Time.deltaTime;
        rect_history_text.y = rect_history_back.y + rect_history_back.height*0.025f;
      }

      if(rect_history_man.y < Screen.height)
        rect_history_man.y += 200 * Time.deltaTime;
    }

    if(Application.platform == RuntimePlatform.Android){
      // 处理android返回键
      if (Input.GetKeyUp (KeyCode.Escape)){
        jumpScene("mode_menu");
        Destroy (GameObject.FindGameObjectWithTag("level"));
      }else if(Input.GetKeyUp (KeyCode.Menu)) {
        PAUSE = !PAUSE;
        // Toggles between 1 and 0: (1+1)%2 = 0 and (0+1)%2 = 1.
        Time.timeScale = (Time.timeScale + 1) % 2;
      }
    }
  }

  // Mueve el sol segun el modo de control (touch, joystick, accelerometer), o lejos de los planetas (mago), dentro del campo
  private Vector3 touchStart;
  private void moveSun() {
    // Maps the pointer to field units of -2100 to 2100 by -1500 to 1500. The screen centre gives
    // (0, 0).
    Vector3 finger = new Vector3((Input.mousePosition.x / Screen.width * 2 - 1) * 2100, (Input.mousePosition.y / Screen.height * 2 - 1) * 1500, 0);
    // Both the joystick origin and the throw tracker restart on a new press.
    if(Input.GetMouseButtonDown(0)) touchStart = lastFinger = finger;

    Vector3 move = Vector3.zero;
    if(playerSideMode == 1) move = throwAndAvoidPlanets(finger);
    else if(mode == "accelerometer") move = new Vector3(Input.acceleration.x, Input.acceleration.y, 0);
    else if(mode == "touch" && Input.GetMouseButton(0)) move = (finger - sun.transform.position) / 300;
    else if(mode == "joystick" && Input.GetMouseButton(0)) move = (finger - touchStart) / 300;
    // Caps input at length 1, so a diagonal is not faster while small inputs keep proportional
    // speed.
    if(move.magnitude > 1) move = move.normalized;

    // Units per second: 600 when avoiding planets and 1800 when steered, each cut to a third by
    // ice.
    float speed = playerSideMode == 1 ? (sunScript.hasIceSpeed ? 200 : 600) : (sunScript.hasIceSpeed ? 600 : 1800);
    Vector3 position = sun.transform.position + move * speed * Time.deltaTime;
    float radius = sun.transform.localScale.x / 2;
    // Keeps the whole sun inside the field, using half its x scale as radius.
    sun.transform.position = new Vector3(Mathf.Clamp(position.x, radius - 2100, 2100 - radius), Mathf.Clamp(position.y, radius - 1500, 1500 - radius), position.z);
  }

  // Mago: el dedo que se desliza sobre un planeta lo lanza con su velocidad; devuelve hacia donde el sol esquiva el planeta mas cercano
  private Vector3 lastFinger;
  /// <summary>
  /// Returns a unit vector pointing from the nearest planet within VITAL_RADIUS towards the sun, or
  /// zero if none is that close.
  /// </summary>
  private Vector3 throwAndAvoidPlanets(Vector3 finger) {
    Vector3 away = Vector3.zero;
    float nearest = Item.VITAL_RADIUS;
    // The deltaTime check avoids dividing by zero while timeScale is 0.
    bool sliding = Input.GetMouseButton(0) && Time.deltaTime > 0 && (finger - lastFinger).magnitude > 0;
    // Planets carry the "Respawn" tag.
    foreach(GameObject planet in GameObject.FindGameObjectsWithTag("Respawn")) {
      if(sliding && (planet.transform.position - lastFinger).magnitude < planet.transform.localScale.x / 2) {
        (planet.GetComponent(typeof(Gravitable)) as Gravitable).isThrown = true;
        // The throw speed is the finger's movement per second since the last frame.
        planet.rigidbody.velocity = (finger - lastFinger) / Time.deltaTime;
      }

      Vector3 distance = sun.transform.position - planet.transform.position;
      if(distance.magnitude < nearest) {
        nearest = distance.magnitude;
        away = distance.normalized;
      }
    }
    // Must run after the loop, which hit-tests against the previous finger position.
    lastFinger = finger;
    return away;
  }

  // Creacion de planetas de la campaña
  public virtual void createPlanet () {
    float posX= 0, posY=0;

    int side;


    // Random.Range with ints excludes the maximum: 10 of 20 values are negative, giving even odds
    // for each side.
    side = Random.Range(-10,10);

    if(playerSideMode == 0) {
      // Spawns just beyond the left or right field edge at 2100. Side mode uses a narrower band.
      if(side < 0) posX = Random.Range(2100,2200);
      else posX= Random.Range(-2200,-2100);

      posY = Random.Range(-1500,1500);
    }else {
      if(side < 0) posX = Random.Range(1500,1600);
      else posX= Random.Range(-1600,-1500);

      posY = Random.Range(-1100,1100);
    }

    GameObject planet = Instantiate(planetPrefab, Vector3.zero, planetPrefab.transform.rotation) as GameObject;
    (planet.GetComponent(typeof(Gravitable)) as Gravitable).planetPrefab = planetPrefab;

    planet.transform.position = new Vector3(posX, posY, 0);

    // The int overload excludes length, so the index is always valid.
    JS.Array tempPlanet = planetsList[Random.Range(0, planetsList.length)] as JS.Array;
    planet.renderer.materials[0].mainTexture = Resources.Load(tempPlanet[0] as string) as Texture;
    // The size entry may be boxed, so it is converted rather than cast.
    float scale = System.Convert.ToSingle(tempPlanet[1]);
    planet.rigidbody.mass = scale;
    planet.transform.localScale = new Vector3(scale,scale,scale);

    planet.light.range = scale + 20;
  }

  // Creacion de cometas de la campaña
  public virtual void createComet () {
    float posX= 0, posY=0, targetX=0, targetY=0;

    int side;

    side = Random.Range(-10,10);

    if(side < 0) {
      posX = Random.Range(2100,2200);
      // The target lies beyond the opposite edge. targetY stays 0, so every comet heads for the
      // horizontal centre line.
      targetX = Random.Range(-2500,-2600);
    }
    else {
      posX= Random.Range(-2200,-2100);
      targetX = Random.Range(2500,2600);
    }

    posY = Random.Range(-1500,1500);

    GameObject planet = Instantiate(cometPrefab, Vector3.zero, cometPrefab.transform.rotation) as GameObject;

    planet.transform.position = new Vector3(posX, posY, 0);

    Vector3 v = new Vector3(targetX, targetY,0) - planet.transform.position;
    planet.transform.LookAt(new Vector3(targetX, targetY, 0));
    planet.rigidbody.velocity = v.normalized * 1000;
  }

  // Creacion de agujeros de la campaña
  public virtual void createHole () {
    float posX= 0, posY=0;
    // Holes appear inside the field, away from its edges.
    posX= Random.Range(-1800,1800);
    posY = Random.Range(-900,900);

    GameObject planet = Instantiate(holePrefab, Vector3.zero, holePrefab.transform.rotation) as GameObject;

    planet.transform.position = new Vector3(posX, posY, 0);
  }

  public virtual void setLevelFeatures() {
    startTime = levelScript.startTime;
    endTime = levelScript.endTime;

    timeMultiplierLevels = 3;

    level = levelScript.LEVEL;
    // The good side starts with level + 1 planets.
    if(campaign.LEVEL == Campaign.GOOD) for(int i = 0; i <= level; i++) createPlanet();
    // The bad side starts with (13 - level)/2 + 1 planets, using integer division: level 3 gives 6
    // and level 13 gives 1.
    if(campaign.LEVEL == Campaign.BAD) for(int i = 0; i <= (13 - level)/2; i++) createPlanet();

  }

  public virtual void checkItemsCreation() {
    JS.Array levelItems = levelScript.items[levelScript.LEVEL] as JS.Array;
    // Item and history tables are indexed by elapsed second. Null entries mean nothing happens
    // that second.
    if(lastSecond < levelItems.length && levelItems[lastSecond] != null) {
      create_item((int) levelItems[lastSecond]);
    }

    JS.Array levelHistory = levelScript.history[levelScript.LEVEL] as JS.Array;
    if(lastSecond < levelHistory.length && levelHistory[lastSecond] != null) {
      showHistoryMessage = true;
      // A message shown at second 10 ends at 14 and is hidden at 15. Hiding needs a later second
      // with no new entry.
      historyMessageEndTime = lastSecond + 4;
      historyMessageText = levelHistory[lastSecond] as string;
    }else if(historyMessageEndTime > 0 && historyMessageEndTime < lastSecond){
      showHistoryMessage = false;
      historyMessageEndTime = -1;
    }
  }

  //Crea un item
  private void create_item(int num) {
    float posX= 0, posY=0;
    posX= Random.Range(-1800,1800);
    posY = Random.Range(-900,900);

    // num indexes itemPrefabs. The extra-item buttons use 1 to 5.
    GameObject planet = Instantiate(itemPrefabs[num], Vector3.zero, Quaternion.identity) as GameObject;

    planet.transform.position = new Vector3(posX, posY, 0);
  }

  public override void CustomGUI() {

    if(nextName != "" && getLevel() < 0 && campaign.LEVEL == Campaign.GOOD) {
      // showLabel resets the anchor after this call.
      Functions.default_anchor = TextAnchor.MiddleLeft;
      Functions.showLabel(rect_welcome.x, rect_welcome.y, rect_welcome.width, rect_welcome.height, 17, nextName+(nextMax==0?"":"\n"+nextMax+" days"));
      nextImage.draw();
    }

    if(!PAUSE) {

      if(!Statics.IS_LITE) showExtraItemsPro();

      // The pause button is offered only while the match is running.
      if(finishTime < 1)
        if(GUI.Button (new Rect(Screen.width - 20*wProp - pauseButton.normal.background.width * wProp, 20*wProp, pauseButton.normal.background.width * wProp, pauseButton.normal.background.height * wProp), " ", pauseButton)) {
          if(state_fx) AudioSource.PlayClipAtPoint(clickClip, transform.position);
          // timeScale 0 freezes the spawn clock. Resume sets it back to 1.
          Time.timeScale = 0;
          PAUSE = true;
        }

     if(sunScript != null) {
       if(sunScript.isSuperNova) {
         Functions.showLabel(Screen.width/2 - wbut*0.3525f,-hbut*0.1f, wbut*0.75f, hbut*0.66f, 30, "Final Date: " + formatDate(finishTime/timeMultiplierLevels + startTime),
             Color.white, tex_history_back);
       }else {
         // Same integer-division day as displayTime.
         float time = lastSecond/timeMultiplierLevels+startTime;

         GUI.DrawTexture(rect_time, tex_time, ScaleMode.StretchToFill, true);

         Functions.showLabel(time_x, time_size * 0.1f, time_size*2, time_size, 28, "Date");
         // Must run before formatMonth, because formatDay advances the month that formatMonth
         // reads.
         Functions.showLabel(time_x + time_size*2, time_size * 0.1f, time_size, time_size, 28,formatDay(time));
         Functions.showLabel(time_x + time_size*3, time_size * 0.1f, time_size*2, time_size, 28,formatMonth(time));

       }

       // Time keeps running during a total supernova. Otherwise the match freezes behind the end
       // menu.
       if(END_GAME) {
         if(!sunScript.isSuperNovaTotal)
           Time.timeScale = 0;
         playedTime = (int)Time.timeSinceLevelLoad;
         showLoserMenu();
       }
     }

      buttonstyle.normal.background = tex_history_back as Texture2D;
      GUI.Button(rect_history_back, "", buttonstyle);
      Functions.showLabel(rect_history_text.x,
                          rect_history_text.y,
                          rect_history_text.width,
                          rect_history_back.height,
                          18,
                          historyMessageText,
                          Color.white);

        buttonstyle.normal.background = tex_history_man as Texture2D;
        GUI.Button(rect_history_man, "", buttonstyle);

         if(sunScript.hasCocos) {
            // During the last 2 s of cocos, alpha_cocos cycles from 0 to 2 and |alpha - 1| blinks
            // the label over 40 calls per cycle.
            if(sunScript.cocos_start_time + Item.COCOS_TIME - lastSecond <= 2) {
              alpha_cocos += 0.05f;
              if(alpha_cocos >= 2) alpha_cocos = 0;
              GUI.color = new Color(1, 1, 1, Mathf.Abs(alpha_cocos-1));
            }

            Functions.showLabel(cocos_rect.x, cocos_rect.y, cocos_rect.width, cocos_rect.height, 21, "Supernova frenzy", Color.red);
            // Restores opacity so later GUI draws are not faded.
            GUI.color = new Color(1, 1, 1, 1);
         }

    }else {

      GUI.DrawTexture (rect_menu, menu_background, ScaleMode.StretchToFill, true);

      buttonstyle.normal.background = null;

      // Invisible buttons over the pause artwork: left goes to the menu, middle restarts, right
      // resumes.
      if(GUI.Button (new Rect(Screen.width/2 - wMenuBut * 1.5f, Screen.height/2 - wMenuBut/2, wMenuBut, wMenuBut), " ", buttonstyle)) {
        if(state_fx) AudioSource.PlayClipAtPoint(clickClip, transform.position);
        Time.timeScale = 1;
        startBuyPro("mode_menu");
        Destroy (GameObject.FindGameObjectWithTag("level"));
      }

      if(GUI.Button (new Rect(Screen.width/2 - wMenuBut*0.5f,Screen.height/2 - wMenuBut/2, wMenuBut, wMenuBut), " ", buttonstyle)) {
        if(state_fx) AudioSource.PlayClipAtPoint(clickClip, transform.position);
        restartMatch();
      }

      if(GUI.Button (new Rect(Screen.width/2+wMenuBut*0.5f, Screen.height/2 - wMenuBut/2, wMenuBut, wMenuBut), " ", buttonstyle)) {
        if(state_fx) AudioSource.PlayClipAtPoint(clickClip, transform.position);
        Time.timeScale = 1;
        PAUSE = false;
      }
    }
  }

  public virtual int getLevel() {
    return levelScript != null ? levelScript.LEVEL : -1;
  }

  public virtual string formatDate(float time) {
    // Advances at most one month per call. Month state persists, so a large startTime catches up
    // over several GUI calls. Time is assumed never to go backwards.
    if(time - totalDaysSinceLastMonth >= monthDays[thisMonth]) {
      totalDaysSinceLastMonth += monthDays[thisMonth];
      if(++thisMonth >= monthDays.Length) thisMonth = 0;
    }

    // Day of month counts from 1. For example, time 31 with startTime 0 moves to the second entry
    // and prints 1.
    return (1 + time - totalDaysSinceLastMonth) + " "+monthList[thisMonth];
  }
  public virtual string formatDay(float time) {
    if(time - totalDaysSinceLastMonth >= monthDays[thisMonth]) {
      totalDaysSinceLastMonth += monthDays[thisMonth];
      if(++thisMonth >= monthDays.Length) thisMonth = 0;
    }

    return (1 + time - totalDaysSinceLastMonth) + "";
  }
  public virtual string formatMonth(float time) {
    return monthList[thisMonth] as string;
  }

  private bool end_level_loaded = false;
  public virtual IEnumerator goToEndLevelDelay() {
    // The flag is set before waiting, so repeated GUI calls start the delay only once.
    end_level_loaded = true;
    yield return new WaitForSeconds(2);
    jumpScene("end_level");
  }

  /// <summary>
  /// Called on every GUI call once the match has ended.
  /// </summary>
  public virtual void showLoserMenu() {
    if(levelScript != null) {
      if(campaign.LEVEL == Campaign.GOOD) {
        // On the good side, ending without a total supernova goes to end_level, and a total
        // supernova shows the lose screen.
        if(!sunScript.isSuperNovaTotal) jumpScene("end_level");
        else show_loser = true;

      }else if(campaign.LEVEL == Campaign.BAD) {
        // The bad side uses the opposite outcome.
        if(!sunScript.isSuperNovaTotal) show_loser = true;
        else {
          if(levelScript.LEVEL > PlayerPrefs.GetInt(campaign.LEVEL+"_best_level", 0)) PlayerPrefs.SetInt(campaign.LEVEL+"_best_level", levelScript.LEVEL);
         // The coroutine is started by name, with a 2 s pause before end_level.
         if(!end_level_loaded) StartCoroutine("goToEndLevelDelay");
        }
      }
    }
    else show_loser = true;

    if(show_loser) {

      GUI.DrawTexture(loser_rect, loser_background, ScaleMode.StretchToFill, true);

      // Endless uses three buttons (menu, restart, records) and campaign levels use two.
      if(level < 0) {
        menuStyle.normal.background = null;
        if (GUI.Button(new Rect(endButtonX , endButtonY,wMenuBut, wMenuBut), " ",menuStyle)) {
          if(state_fx) AudioSource.PlayClipAtPoint(clickClip, transform.position);
          Time.timeScale = 1;
          jumpScene("mode_menu");
        }

        if(GUI.Button(new Rect(endButtonX + wMenuBut, endButtonY, wMenuBut, wMenuBut), " ",menuStyle)) {
          if(state_fx) AudioSource.PlayClipAtPoint(clickClip, transform.position);
          restartMatch();
        }

        if(GUI.Button(new Rect(endButtonX + wMenuBut*2, endButtonY, wMenuBut, wMenuBut), " ",menuStyle)) {
          if(state_fx) AudioSource.PlayClipAtPoint(clickClip, transform.position);
          if(level < 0) campaign.records_view = Campaign.ENDLESS;
          else campaign.records_view = Campaign.CAMPAIGN;
          Time.timeScale = 1;
          jumpScene("mode_menu");
        }
      }else {
        menuStyle.normal.background = null;
        if (GUI.Button(new Rect(endButtonX, endButtonY, wMenuBut, wMenuBut), " ",menuStyle)) {
          if(state_fx) AudioSource.PlayClipAtPoint(clickClip, transform.position);
          Time.timeScale = 1;
          jumpScene("mode_menu");
        }

        if(GUI.Button(new Rect(endButtonX + wMenuBut, endButtonY, wMenuBut, wMenuBut), " ",menuStyle)) {
          if(state_fx) AudioSource.PlayClipAtPoint(clickClip, transform.position);
          restartMatch();
        }
      }
    }
  }

  /// <summary>
  /// Reloads the matching scene for the tutorial flag and side, keeping level and campaign alive.
  /// </summary>
  public virtual void restartMatch() {
    Time.timeScale = 1;
    PAUSE = false;
    // DontDestroyOnLoad must run before jumpScene so these objects survive the load.
    DontDestroyOnLoad(GameObject.Find("level"));
    DontDestroyOnLoad(GameObject.Find("campaign"));
    if(isTutorial) {
      if(campaign.LEVEL == Campaign.GOOD)
        jumpScene("tutorial");
      else if(campaign.LEVEL == Campaign.BAD)
        jumpScene("tutorial_kill");
    }else {
      if(campaign.LEVEL == Campaign.GOOD)
        jumpScene("test");
      else if(campaign.LEVEL == Campaign.BAD)
        jumpScene("play_kill");
    }
    // Removes this controller so the reloaded scene's Globals starts fresh.
    Destroy(transform.gameObject);
  }

  /// <summary>
  /// Indexed by item number 1 to 5, so slot 0 stays unused.
  /// </summary>
  private bool[] used_extra_items = new bool[6];

  public virtual void showExtraItemsPro() {
    if(campaign.LEVEL == Campaign.GOOD) {
      rect_item.x = 10*wProp;
      buttonstyle.normal.background = tex_item1 as Texture2D;
      // Each extra item can be spawned once per match. Buttons are spaced 60 units apart.
      if( !used_extra_items[1] && GUI.Button(rect_item, " ", buttonstyle)) {
        used_extra_items[1] = true;
        create_item(1);
      }

      rect_item.x += 60*wProp;
      buttonstyle.normal.background = tex_item2 as Texture2D;
      if( !used_extra_items[2] && GUI.Button(rect_item, " ", buttonstyle)) {
        used_extra_items[2] = true;
        create_item(2);
      }

      rect_item.x += 60*wProp;
      buttonstyle.normal.background = tex_item3 as Texture2D;
      if( !used_extra_items[3] &&  GUI.Button(rect_item, " ", buttonstyle)) {
        used_extra_items[3] = true;
        create_item(3);
      }
    }else if(campaign.LEVEL == Campaign.BAD) {
      rect_item.x = 10*wProp;
      buttonstyle.normal.background = tex_item4 as Texture2D;
      if( !used_extra_items[4] && GUI.Button(rect_item, " ", buttonstyle)) {
        used_extra_items[4] = true;
        create_item(4);
      }

      rect_item.x += 60*wProp;
      buttonstyle.normal.background = tex_item5 as Texture2D;
      if( !used_extra_items[5] && GUI.Button(rect_item, " ", buttonstyle)) {
        used_extra_items[5] = true;
        create_item(5);
      }
    }
  }
}
