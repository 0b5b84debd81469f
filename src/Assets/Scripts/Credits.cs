/*
 * Runs an animated credits screen that cycles through paired title and name strings over a cropped
 * full-screen background, with two character images and a back button. Two iTween value tweens
 * drive the entry: one slides the text in from the right, and one fades its alpha in. When a slide
 * ends, startAnimComplete moves to the next entry, wrapping after the last one, and schedules both
 * tweens again after a 3-second pause. `current` and `next` are shared between the callbacks, so a
 * new entry only appears once its slide starts updating.
 */
using UnityEngine;
using System;

[Serializable]
public class Credits : DefaultGUI
{
    private Rect r;
    private Rect bg_rect;
    /// <summary>
    /// Horizontal offset of the text as a fraction of the window width: 1 puts it one full width to
    /// the right, and 0 puts it in place. easeOutElastic can overshoot past 0.
    /// </summary>
    private float anim_pos;
    private float anim_alpha;
    /// <summary>
    /// Index of the entry being drawn. It only takes the value of `next` inside the slide tween's
    /// update callback.
    /// </summary>
    private int current;
    private int next;
    private Texture background;
    private Texture tex_person;
    private Texture tex_person2;
    private Texture tex_back;
    private Rect rect_full;
    private Rect rect_person;
    private Rect rect_person2;
    /// <summary>
    /// Indexed together with `credits` by the same value, so both arrays must keep the same length
    /// (12 each). Wrapping is checked against `credits.Length` only.
    /// </summary>
    private string[] titles = new string[] { "", "Game Design:\n\n\n", "Programming:\n\n\n", "2D art:\n", "3D art:\n", "Animation:\n\n", "Music & sound effects:\n", "QA Testers:\n\n\n\n\n", "Community & support:\n\n", "", "Special Thanks:\n\n\n", "" };
    private string[] credits = new string[] { "a RenmeTra online production", "\nAda Brook\nBen Carver", "\nAda Brook\n", "\nBen Carver", "\nCleo Dunn", "\nCleo Dunn", "\nAda Brook", "\nDev Ellis\nEli Frost\nFinn Gale\nGus Hale\nHugo Irwin", "\nIvy James\nJune Kemp", "Powered by Unity3D", "\nRenmeTra team\nall Striker products fans\nthe last baktun", "2010-2012 RenmeTra online" };

    public override void CustomStart()
    {

        r = new Rect(0, 0, 10, 10);
        bg_rect = fullWindowRect;

        background = (Texture)Resources.Load("Textures/7_level_result_bg_warrior");
        tex_person = (Texture)Resources.Load("Textures/7_level_cleared_warrior");
        tex_person2 = (Texture)Resources.Load("Textures/7_level_cleared_wizard");
        tex_back = (Texture)Resources.Load("Buttons/3_wizard_back_btn");

        // Width the background needs at full screen height to keep its proportions. The multiply
        // and divide run on ints before the result becomes a float, for example 720 * 2048 / 1024
        // = 1440.
        float aspect = Screen.height * background.width / background.height;
        // Centres the background horizontally so the overflow is cropped equally on both sides.
        // With a 1440-wide image on a 1280-wide screen, x = (1440 - 1280) / -2 = -80.
        rect_full = new Rect((aspect - Screen.width) / -2, 0, aspect, Screen.height);

        rect_person = new Rect(sProp * 170, sProp * 50, tex_person.width * sProp, tex_person.height * sProp);
        // Mirrors the first character: it sits 170*sProp in from the right edge, sized from
        // `tex_person`.
        rect_person2 = new Rect(Screen.width - sProp * 170 - tex_person.width * sProp, sProp * 50, tex_person.width * sProp, tex_person.height * sProp);

        anim_pos = 1;

        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "onupdate", "startAnimUpdate", "onstart", "start2AnimAlpha", "oncomplete", "startAnimComplete", "time", 2, "delay", 0, "easetype", "easeOutElastic"));

        anim_alpha = 0;
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "onstart", "start2AnimAlpha", "onupdate", "startAnimAlpha", "time", 1, "delay", 0.5f, "easetype", "easeOutQuad"));


        mobileIntegration.trackPageView(Application.loadedLevelName);
    }

    public virtual void startAnimUpdate(float size)
    {
        // Because this runs on every update of the slide, the entry switches to `next` just as the
        // text re-enters from the right.
        current = next;
        anim_pos = size;
    }

    public virtual void start2AnimAlpha()
    {
        anim_alpha = 0;
    }

    public virtual void startAnimAlpha(float size)
    {
        anim_alpha = size;
    }
    public virtual void startAnimComplete()
    {
        // Advances the entry and wraps to 0, so the credits loop forever. Both tweens wait 3 s,
        // which holds the finished entry on screen.
        next = current + 1;
        if (next >= credits.Length) next = 0;
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "onupdate", "startAnimUpdate", "oncomplete", "startAnimComplete", "onstart", "start2AnimAlpha", "time", 2, "delay", 3, "easetype", "easeOutElastic"));
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "onupdate", "startAnimAlpha", "onstart", "start2AnimAlpha", "time", 1, "delay", 3, "easetype", "easeOutQuad"));
    }

    public override void CustomUpdate()
    {
    }

    public override void CustomGUI()
    {

        GUI.DrawTexture(rect_full, background, ScaleMode.StretchToFill, true);

        drawText(bg_rect.x + (bg_rect.width * anim_pos), bg_rect.y, bg_rect.width, bg_rect.height, current);
        menuStyle.normal.background = (Texture2D)tex_back;
        if (GUI.Button(new Rect(sProp * 20, sProp * 20, tex_back.width * sProp, tex_back.height * sProp), "", menuStyle))
        {
            if (state_fx) AudioSource.PlayClipAtPoint(clickClip, transform.position);
            // `Time.timeScale` is global and survives scene loads, so it is reset to normal here
            // before leaving.
            Time.timeScale = 1;
            jumpScene("pre_main");
        }

        GUI.DrawTexture(rect_person, tex_person, ScaleMode.StretchToFill, true);
        GUI.DrawTexture(rect_person2, tex_person2, ScaleMode.StretchToFill, true);

    }

    public virtual void drawText(float x, float y, float w, float h, int t)
    {

        r.xMin = x;
        r.yMin = y;
        r.xMax = x + w;
        r.yMax = y + h;

        // Draws the title in orange and the names in white into the same rectangle, both faded by
        // the current tween alpha.
        float alpha = anim_alpha;
        Color labelStyle_color = GUI.color;
        labelStyle_color.a = alpha;
        GUI.color = labelStyle_color;
        Functions.showLabel(r.x, r.y, r.width, r.height, 20, titles[t], new Color(1, 0.647058845f, 0));
        Functions.showLabel(r.x, r.y, r.width, r.height, 20, credits[t], Color.white);

        // Sets alpha back to 1 rather than to its earlier value, so the back button and the
        // characters drawn after this stay opaque.
        alpha = 1;
        Color labelStyle_color_reset = GUI.color;
        labelStyle_color_reset.a = alpha;
        GUI.color = labelStyle_color_reset;
    }
}
