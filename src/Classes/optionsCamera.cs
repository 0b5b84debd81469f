/*
 * Shows an options screen with one button that cycles the stored control mode and a button back to
 * the "main" scene. Start records the page view, removes a "globals" object and sizes the
 * background. OnGUI reads and writes the "control" PlayerPrefs key on every GUI pass.
 */
using UnityEngine;
using System;

[System.Serializable]
public class optionsCamera : MonoBehaviour
{
	private Texture background;
	private Rect rect_full;
	
	public GUIStyle menuStyle;
	
	public virtual void Start()
	{
		
		mobileIntegration.trackPageView(Application.loadedLevelName);
		GameObject g = GameObject.Find("globals");
		
		if (g) Destroy(g);
		
		background = (Texture)Resources.Load("Textures/1_home");
				
		// Same cover layout as the level screen: width scaled to the screen height, then centred,
		// so the sides may extend past the screen.
		float aspect = Screen.height * background.width / background.height;
		rect_full = new Rect(-(aspect-Screen.width)/2,0,aspect,Screen.height);
	}
	
	
	
	public virtual void OnGUI()
	{
		float w = Screen.width * 0.8f;
		float h = w/8;
		
		GUI.DrawTexture(rect_full,background,ScaleMode.StretchToFill,true);
		
		string control = "accelerometer";

		// Defaults to "accelerometer". A click moves touch to joystick, joystick to accelerometer
		// and accelerometer to touch, and the label names the current mode. Any other stored value
		// draws no toggle.
		control = PlayerPrefs.GetString("control",control);
		
		if (control == "touch") {
			if (GUI.Button (new Rect (Screen.width/2 - w/2,Screen.height/2 - h/2,w,h),"Sun goes to your finger",menuStyle)) PlayerPrefs.SetString("control","joystick");
			
		}		
		else if (control == "joystick") {
			if(GUI.Button (new Rect (Screen.width/2 - w/2,Screen.height/2 - h/2,w,h),"Joystick apears on the screen",menuStyle)) PlayerPrefs.SetString("control","accelerometer");
			
		}
		else if (control == "accelerometer") {
			if (GUI.Button (new Rect (Screen.width/2 - w/2,Screen.height/2 - h/2,w,h),"Accelerometer control",menuStyle)) PlayerPrefs.SetString("control","touch");
			
		}
		
		if (GUI.Button (new Rect (Screen.width/2 - w/4,3 * Screen.height/4, w/2,w/8),"MAIN",menuStyle)) {
			Application.LoadLevel("main");
		}
		
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyUp(KeyCode.Escape)||Input.GetKeyUp(KeyCode.Menu))
			{
				Application.LoadLevel("main");
			}
		}
		
		
	}
	
	
	
	
	public virtual void Main()
	{
	}



	
}
