/*
 * Draws word-wrapped text in a screen rectangle with a shadow offset behind it, scaling the font
 * to the screen width. Every call reads the shared default_anchor and then resets it to
 * MiddleCenter, so setting the anchor affects only the next label.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[System.Serializable] 
public class Functions : MonoBehaviour
{
	 
	public static TextAnchor default_anchor = TextAnchor.MiddleCenter ;
	
	public static void showLabel ( float x, float y, float w, float h, float fs , string text) {
	
	showLabel(x, y, w, h, fs, text, Color.white) ;
	}
	
	public static void showLabel ( float x, float y, float w, float h, float fs , string text , Color textColor){
	
	showLabel(x, y, w, h, fs, text, textColor , null) ;
	
	}
	
	public static void showLabel( float x, float y, float w, float h, float fs , string text , Color textColor , Texture back) {
	
	GUIStyle textLabel = new GUIStyle() ;
	textLabel.font = Resources.Load("Fonts/foptitles") as Font;
	textLabel.normal.textColor = textColor ;
	textLabel.alignment = default_anchor ;
	textLabel.wordWrap = true ;
	
	textLabel.normal.background = back as Texture2D ;
	
	// With fs 30 on an 800-wide screen, scale is 0.2; dividing the rect by scale puts it back at
	// x, y, w, h in screen pixels once the matrix scales by 0.2.
	float scale = ( fs / 150f ) * ( Screen.width / 800f ) ;
	
	Rect figura = new Rect(  x  / scale , y   / scale , w / scale , h / scale );
	
	Matrix4x4 mtx  =  GUI.matrix ;
	
	// This replaces the caller's matrix instead of combining with it; the saved copy is restored
	// afterwards.
	GUI.matrix = Matrix4x4.TRS( Vector3.zero , Quaternion.identity , Vector3.one * scale );
	
	
	// In scaled space this offset works out to 0.002 of the screen width on screen, which is 1.6
	// pixels at 800 wide.
	float dif = 0.002f / scale ;
	
	textLabel.normal.textColor = new Color(0.1f,0.1f,0.1f , 0.7f);
	
	figura.x += Screen.width  * dif ;
	figura.y += Screen.width  * dif ;
	
	GUI.Label( figura , text ,  textLabel );
	
	textLabel.normal.textColor = textColor ;
	
	figura.x -= Screen.width  * dif ;
	figura.y -= Screen.width  * dif ;
	
	
	// The background is therefore drawn only behind the shadow pass.
	textLabel.normal.background = null ;
	
	GUI.Label( figura , text ,  textLabel );
	
	GUI.matrix = mtx ;
	
	Functions.default_anchor = TextAnchor.MiddleCenter ;
	}
	
	
	public void Main () {
		
	}
}
