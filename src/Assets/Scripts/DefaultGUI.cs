/*
 * Base class for the menu screens. Start sets a scale factor from screen height, loads shared
 * textures and sounds, lays out overlay rectangles, reads audio settings from PlayerPrefs, and
 * then calls the CustomStart hook. Update calls CustomUpdate and then slides an achievement popup
 * in and out. OnGUI draws the subclass GUI first and then the buy-pro, loading and achievement
 * overlays, so those appear on top. Scene changes go through jumpScene, which records the scene
 * being left and turns on the loading overlay. The GUIStyle `menuStyle` is shared by many buttons,
 * so its background is set before each one is drawn.
 */
using UnityEngine;
using System;
[System.Serializable]
public class DefaultGUI : MonoBehaviour
{
    public GUIStyle menuStyle;
    protected internal bool show_loading;
    protected bool show_buy_pro;
    protected bool show_logro;

    [NonSerialized]
    public static string previous_scene = "";

    [NonSerialized]
    protected static Texture loading;
    [NonSerialized]
    protected static Texture textoverlay;
    [NonSerialized]
    protected static Texture tex_button_no;

    [NonSerialized]
    protected static Texture tex_buy_back;
    [NonSerialized]
    protected static Texture tex_buy_promo;

    /// <summary>
    /// Scale from the design height to the real screen height. It stays 0 until Start runs, and all
    /// layout multiplies by it.
    /// </summary>
    protected float sProp = 0;
    protected float wProp = 0;

    public bool state_music = true;
    public bool state_fx = true;

    protected AudioClip clickClip;
    protected AudioClip slideClip;
    protected AudioClip blockedClip;

    protected Rect fullWindowRect;
    protected Rect rect_loading;
    protected Rect rect_buypro_no;
    protected Rect rect_buypro_ok;
    protected Rect rect_buy_back;
    protected Rect rect_buy_promo;
    /// <summary>
    /// Time since level load before which the buy-pro close button stays hidden.
    /// </summary>
    protected float button_no_counter = 0;
    protected string jumping_scene = "";

    protected Rect rect_logro_man;
    protected Texture tex_logro_man;

    protected Rect rect_logro_back;
    protected Texture tex_logro_back;

    protected string logroMessageText = "";
    /// <summary>
    /// Time since level load at which the achievement popup starts sliding back out.
    /// </summary>
    protected float logro_counter = 0;

    public virtual void Start()
    {
        // The cast to float avoids integer division. For example, 1080 / 720 = 1.5 if the default
        // height is 720.
        sProp = (float)Screen.height / Statics.DEFAULT_HEIGHT;
        wProp = sProp;
        loading = (Texture)Resources.Load("Textures/11_loading_2");
        textoverlay = (Texture)Resources.Load("Textures/textoverlay");
        tex_button_no = (Texture)Resources.Load("Buttons/10_buy_pro_close_btn");

        tex_buy_back = (Texture)Resources.Load("Textures/10_buy_pro");
        tex_buy_promo = (Texture)Resources.Load("Textures/button");

        rect_loading = new Rect(Screen.width - sProp * loading.width - 20, Screen.height - sProp * loading.height - 20, sProp * loading.width, sProp * loading.height);
        fullWindowRect = new Rect(0, 0, Screen.width, Screen.height);

        // Both buy-pro buttons are placed relative to the screen centre and scaled by sProp,
        // matching the design-height layout.
        rect_buypro_ok = new Rect(Screen.width / 2 - sProp * 250, 400 * sProp, 500 * sProp, 150 * sProp);
        rect_buypro_no = new Rect(Screen.width / 2 + sProp * (250 + 70), 80 * sProp, sProp * tex_button_no.width, sProp * tex_button_no.height);
        rect_buy_promo = new Rect(Screen.width / 2 - sProp * (150), 600 * sProp, 300 * sProp, 75 * sProp);

        // Same proportional cropping as a full-height background: its width is the height times
        // the texture's aspect ratio, centred horizontally.
        float aspect = Screen.height * tex_buy_back.width / tex_buy_back.height;
        rect_buy_back = new Rect((aspect - Screen.width) / -2, 0, aspect, Screen.height);

        // Missing keys default to 1, so music and effects start on.
        state_music = PlayerPrefs.GetInt("GameAudio", 1) == 1;
        state_fx = PlayerPrefs.GetInt("GameFx", 1) == 1;
        clickClip = (AudioClip)Resources.Load("audio/click");
        slideClip = (AudioClip)Resources.Load("audio/slide");
        blockedClip = (AudioClip)Resources.Load("audio/click");

        tex_logro_man = (Texture)Resources.Load("Textures/5_ingame_msg_wizard");
        tex_logro_back = (Texture)Resources.Load("Textures/button");

        float tex_logro_man_height = (float)tex_logro_man.height;
        float tex_logro_man_width = (float)tex_logro_man.width;
        // Height-over-width ratios let the popup parts be sized from a fixed design width while
        // keeping their texture proportions.
        float aspect_man = tex_logro_man_height / tex_logro_man_width;

        float tex_logro_back_height = (float)tex_logro_back.height;
        float tex_logro_back_width = (float)tex_logro_back.width;
        float aspect_back = tex_logro_back_height / tex_logro_back_width;

        // Both popup parts start 10 px below the bottom of the screen, hidden until an achievement
        // slides them up.
        rect_logro_back = new Rect((Screen.width - 700 * sProp) * 0.5f, Screen.height + 10, 700 * sProp, aspect_back * 700 * sProp);
        // The character overlaps the right end of the message panel by 4% of the screen width.
        rect_logro_man = new Rect(rect_logro_back.x + rect_logro_back.width - Screen.width * 0.04f, Screen.height + 10, 200 * sProp, aspect_man * 200 * sProp);

        // Subclass setup runs last, so it can use sProp, fullWindowRect and the loaded resources.
        CustomStart();
    }

    public virtual void Update()
    {
        CustomUpdate();
        if (show_logro)
        {
            // For 3 s after the trigger, each part rises at 150 px/s until its bottom edge reaches
            // the screen bottom. For example, a 100-px panel starting at 730 on a 720-px screen
            // stops at about 620 after roughly 0.73 s.
            if (logro_counter > Time.timeSinceLevelLoad)
            {
                if (rect_logro_back.y + rect_logro_back.height > Screen.height)
                    rect_logro_back.y = rect_logro_back.y - (150 * Time.deltaTime);
                if (rect_logro_man.y + rect_logro_man.height > Screen.height)
                    rect_logro_man.y = rect_logro_man.y - (150 * Time.deltaTime);
            }
            else
            {
                // After that, the parts sink at the same speed. The popup is turned off only once
                // the character's top reaches the screen bottom.
                if (rect_logro_back.y < Screen.height)
                    rect_logro_back.y = rect_logro_back.y + (150 * Time.deltaTime);
                if (rect_logro_man.y < Screen.height)
                    rect_logro_man.y = rect_logro_man.y + (150 * Time.deltaTime);
                else
                    show_logro = false;
            }
        }
    }

    public virtual void OnGUI()
    {
        CustomGUI();
        if (show_buy_pro)
            showBuyPro();
        if (show_loading)
            showLoading();
        if (show_logro)
        {
            showLogro();
        }
    }

    public virtual void CustomStart()
    {
    }

    public virtual void CustomUpdate()
    {
    }

    public virtual void CustomGUI()
    {
    }

    /// <summary>
    /// Fills the achievement name table only once. A non-empty table means it was already loaded.
    /// Keys are the achievement code plus "_name", which startShowLogro looks up.
    /// </summary>
    public virtual void loadLanguage()
    {
        if (Logros.definitions.Count > 0)
            return;
        Logros.definitions[Logros.jugar_endless + "_name"] = "Endless player";
        Logros.definitions[Logros.jugar_1any + "_name"] = "One year alive";
        Logros.definitions[Logros.jugar_2anys + "_name"] = "Two years alive";
        Logros.definitions[Logros.jugar_1any_total + "_name"] = "One year in total";
        Logros.definitions[Logros.jugar_5anys_totals + "_name"] = "Five years in total";
        Logros.definitions[Logros.jugar_10anys_totals + "_name"] = "Ten years in total";
        Logros.definitions[Logros.jugar_100anys_totals + "_name"] = "A century in total";
        Logros.definitions[Logros.jugar_level1 + "_name"] = "First month";
        Logros.definitions[Logros.jugar_level6 + "_name"] = "Half a year";
        Logros.definitions[Logros.jugar_level12 + "_name"] = "The last month";
        Logros.definitions[Logros.mes12_intacte + "_name"] = "December untouched";
        Logros.definitions[Logros.mes_intacte + "_name"] = "A month untouched";
        Logros.definitions[Logros.guanyar_aventures + "_name"] = "Both adventures";
        Logros.definitions[Logros.guanyar_dolent1 + "_name"] = "Doom in a month";
        Logros.definitions[Logros.guanyar_dolent2 + "_name"] = "Doom in two months";
        Logros.definitions[Logros.guanyar_dolent10dies + "_name"] = "Doom in ten days";
        Logros.definitions[Logros.shield + "_name"] = "Shielded";
        Logros.definitions[Logros.cocos + "_name"] = "Supernova frenzy";
        Logros.definitions[Logros.fusrodah + "_name"] = "Fus ro dah";
        Logros.definitions[Logros.ice + "_name"] = "Ice motion";
        Logros.definitions[Logros.burger + "_name"] = "Big meal";
    }

    public virtual void showLogro()
    {
        Functions.showLabel(rect_logro_back.x, rect_logro_back.y, rect_logro_back.width, rect_logro_back.height, 21, logroMessageText, Color.white, tex_logro_back);
        menuStyle.normal.background = (Texture2D)tex_logro_man;
        GUI.Button(rect_logro_man, "", menuStyle);
        // The shared style's background is cleared so later buttons do not get the character
        // image.
        menuStyle.normal.background = null;
    }

    public virtual void startShowLogro(string code)
    {
        // The popup starts only when setLogro returns true. The lookup needs loadLanguage to have
        // defined the code.
        bool logroActivado = Logros.setLogro(code);
        if (logroActivado == true)
        {
            logroMessageText = "New achievement:\n" + Logros.definitions[code + "_name"];
            show_logro = true;
            logro_counter = Time.timeSinceLevelLoad + 3;
        }
    }

    void showLoading()
    {
        // Dims the screen by drawing the overlay tinted black at 70% alpha, restores the tint, and
        // then draws the loading icon 20 px in from the bottom-right corner.
        Color the_color = GUI.color;
        GUI.color = Color.black;
        float alpha = .7f;
        Color labelStyle_color = GUI.color;
        labelStyle_color.a = alpha;
        GUI.color = labelStyle_color;
        GUI.DrawTexture(fullWindowRect, textoverlay, ScaleMode.StretchToFill);
        GUI.color = the_color;
        GUI.DrawTexture(rect_loading, loading, ScaleMode.StretchToFill, true);
    }

    void showBuyPro()
    {
        // Skipped entirely unless the lite flag is set.
        if (!Statics.IS_LITE)
            return;
        GUI.DrawTexture(rect_buy_back, tex_buy_back, ScaleMode.StretchToFill, true);
        // With a null background the purchase button is invisible, so it acts as a click area over
        // the drawn artwork.
        menuStyle.normal.background = null;
        if (GUI.Button(rect_buypro_ok, "", menuStyle))
        {
            if (state_fx)
                AudioSource.PlayClipAtPoint(clickClip, transform.position);
            InAppPayments.requestPurchase(InAppPayments.unlock_game);
        }

        // The close button only appears 2.5 s after startBuyPro.
        if (button_no_counter < Time.timeSinceLevelLoad)
        {
            menuStyle.normal.background = (Texture2D)tex_button_no;
            if (GUI.Button(rect_buypro_no, "", menuStyle))
            {
                if (state_fx)
                    AudioSource.PlayClipAtPoint(clickClip, transform.position);
                stopBuyPro();
            }
        }
        menuStyle.normal.background = (Texture2D)tex_buy_promo;

        if (GUI.Button(rect_buy_promo, "", menuStyle))
        {
            if (state_fx)
                AudioSource.PlayClipAtPoint(clickClip, transform.position);
            jumpScene("promo_code");
        }

        Functions.default_anchor = TextAnchor.MiddleCenter;
        Functions.showLabel(rect_buy_promo.x, rect_buy_promo.y, rect_buy_promo.width, rect_buy_promo.height, 20, "PROMO CODE");
        // Cleared again so the next user of the shared style does not draw the promo texture.
        menuStyle.normal.background = null;

    }

    /// <summary>
    /// Stores the target scene. In lite mode it shows the buy-pro overlay and an ad, and the scene
    /// is entered only when the overlay is closed through stopBuyPro. Otherwise it jumps straight
    /// there if a scene was given.
    /// </summary>
    public virtual void startBuyPro(string scene)
    {
        jumping_scene = scene;
        if (Statics.IS_LITE)
        {
            show_buy_pro = true;
            button_no_counter = Time.timeSinceLevelLoad + 2.5f;
            mobileIntegration.showAd();
        }
        else if (jumping_scene != "")
        {
            jumpScene(jumping_scene);
        }
    }

    public virtual void stopBuyPro()
    {
        show_buy_pro = false;
        button_no_counter = 0;
        // Closing the overlay continues the navigation that opened it. An empty scene name just
        // closes it.
        if (jumping_scene != "")
            jumpScene(jumping_scene);
    }

    public virtual void jumpScene(string scene)
    {
        // The current scene name is recorded before loading, so the next screen can read where it
        // came from.
        previous_scene = Application.loadedLevelName;
        show_loading = true;
        show_buy_pro = false;
        Application.LoadLevel(scene);
    }
    [System.Serializable]
    public class GamesImage
    {

        public string location;
        public Texture2D texture;
        public Rect rect;
        bool loaded;

        public GamesImage(Rect r, string loc)
        {
            location = loc;
            rect = r;
            texture = (Texture2D)Resources.Load("Buttons/2_user_btn");
            mobileIntegration.fetchNewImageGame(loc);
        }

        public virtual void draw()
        {
            // Polls for the fetched image until it arrives. `loaded` stops the polling after the
            // swap.
            if (!loaded && mobileIntegration.isLoadedImageGame(location))
            {
                texture = mobileIntegration.getLoadedImageGame(location);
                loaded = true;
            }
            if (texture != null)
                GUI.DrawTexture(rect, texture, ScaleMode.StretchToFill, true);
        }

        public virtual bool button()
        {
            // The default button is drawn first and the texture on top of it. The click result is
            // returned after drawing.
            bool result = GUI.Button(rect, "");
            draw();
            return result;
        }
    }
}
