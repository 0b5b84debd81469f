/*
 * Draws a full-screen image with a skip button in the bottom-right corner that resets the time
 * scale and loads the 'test' level. Start also loads that level at once.
 */
using System;
using UnityEngine;

[global::System.Serializable]
public class comicCamera : MonoBehaviour
{
	private int pageTime = 3;

	public int pageCount;

	private Level levelScript;

	private Texture current;

	public Texture skip;

	private bool isComic;

	public virtual void Start()
	{
		Application.LoadLevel("test");
	}

	public virtual void Update()
	{
	}

	public virtual void OnGUI()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.current, ScaleMode.StretchToFill, true, (float)(Screen.width / Screen.height));
		// The button is a square one tenth of the screen width, 128 px on a 1280-wide screen,
		// flush with the bottom-right corner.
		float buttonWidth = Screen.width * 0.1f;
		float buttonHeight = buttonWidth;
		GUIStyle style = new GUIStyle();
		style.active.background = null;
		if (GUI.Button(new Rect(Screen.width - buttonWidth, Screen.height - buttonHeight, buttonWidth, buttonHeight), this.skip, style))
		{
			// Time.timeScale carries across level loads, so it is set back to 1 before loading.
			Time.timeScale = 1;
			Application.LoadLevel("test");
		}
	}
}
