/*
 * Start immediately loads the 'entrance_trailer' level. drawMainMenu draws a mute toggle and three
 * social-page buttons, gated by the static state. The first press of a social button only arms the
 * menu: it sets state to 1 and records the start time. Later presses open the pages or toggle
 * audio.
 */
using System;
using UnityEngine;

[global::System.Serializable]
public class initCamera : MonoBehaviour
{
	public Texture background;

	public Texture background_entrance;

	public Texture calendari;

	public Texture logo;

	private Texture tex_mute;

	private Texture tex_unmute;

	private Texture tex_facebook;

	private Texture tex_twitter;

	private Texture tex_gplus;

	private Texture tex_renmetra;

	private Rect rect_button_mute;

	private Rect rect_button_facebook;

	private Rect rect_button_twitter;

	private Rect rect_button_gplus;

	private Rect rect_full;

	private Rect rect_calendari;

	private Rect rect_logo;

	private GUIStyle buttonstyle;

	private int audio_active;

	/// <summary>
	/// Static, so its value outlives this object and scene loads for the whole run. It starts at 0
	/// and is only ever set to 1 here.
	/// </summary>
	[NonSerialized]
    private static int state;

	private float time_start;

	public virtual void Start()
	{
		Application.LoadLevel("entrance_trailer");
	}

	public virtual void OnGUI()
	{
	}

	public virtual void drawMainMenu()
	{
		// This runs on each drawMainMenu call, which means once per GUI event while the menu is
		// drawn.
		mobileIntegration.inicializar(Statics.IS_LITE);
		// A nonzero audio_active shows the unmute texture; zero shows the mute texture.
		this.buttonstyle.normal.background = (this.audio_active != 0) ? ((Texture2D)this.tex_unmute) : ((Texture2D)this.tex_mute);
		// GUI.Button is evaluated first, so the button is drawn even while state is 0. A click at
		// that point does nothing.
		if (GUI.Button(this.rect_button_mute, string.Empty, this.buttonstyle) && initCamera.state > 0)
		{
			if (this.audio_active == 0)
			{
				this.audio_active = 1;
			}
			else
			{
				this.audio_active = 0;
			}
			// The choice is saved under GameAudio and applied at once through the global listener
			// volume, 0 or 1.
			PlayerPrefs.SetInt("GameAudio", this.audio_active);
			PlayerPrefs.Save();
			if (this.audio_active == 0)
			{
				AudioListener.volume = 0;
			}
			else
			{
				AudioListener.volume = 1f;
			}
		}
		this.buttonstyle.normal.background = (Texture2D)this.tex_facebook;
		if (GUI.Button(this.rect_button_facebook, string.Empty, this.buttonstyle))
		{
			// Before the menu is armed, any social button only arms it and records the real-time
			// start.
			if (initCamera.state > 0)
			{
				Application.OpenURL("http://www.facebook.com/examplestudio");
			}
			else
			{
				initCamera.state = 1;
				this.time_start = Time.realtimeSinceStartup;
			}
		}
		this.buttonstyle.normal.background = (Texture2D)this.tex_twitter;
		if (GUI.Button(this.rect_button_twitter, string.Empty, this.buttonstyle))
		{
			if (initCamera.state > 0)
			{
				Application.OpenURL("http://www.twitter.com/examplestudio");
			}
			else
			{
				initCamera.state = 1;
				this.time_start = Time.realtimeSinceStartup;
			}
		}
		this.buttonstyle.normal.background = (Texture2D)this.tex_gplus;
		if (GUI.Button(this.rect_button_gplus, string.Empty, this.buttonstyle))
		{
			if (initCamera.state > 0)
			{
				Application.OpenURL("https://plus.google.com/+ExampleStudio/posts");
			}
			else
			{
				initCamera.state = 1;
				this.time_start = Time.realtimeSinceStartup;
			}
		}
	}
}
