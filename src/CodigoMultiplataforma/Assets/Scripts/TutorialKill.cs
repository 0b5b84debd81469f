/*
 * Shows a second timed tutorial on the same schedule as the first. Update turns whole seconds
 * since level load into a message state, and OnGUI, unless Globals.PAUSE is set, draws that
 * state's text at the bottom of the screen. Some states raise spawn frequencies in Globals or,
 * once, move the iceslow and burger objects. Start must run before OnGUI because it caches those
 * objects and sizes the label. It also saves the AlreadyPlayedTutorial2 flag.
 */
using System;
using UnityEngine;

[global::System.Serializable]
public class TutorialKill : MonoBehaviour
{
	public GUIStyle tutorialStyle;

	/// <summary>
	/// State ids, with MOVE_TUTORIAL at 0. The power-up ids 11 and 12 are reached at 45 and 50 s,
	/// before END_TUTORIAL (6) at 55 s.
	/// </summary>
	private int MOVE_TUTORIAL;

	private int MORE_MOVE_TUTORIAL = 1;

	private int PLANET_TUTORIAL = 2;

	private int MORE_PLANET_TUTORIAL = 3;

	private int COMET_TUTORIAL = 4;

	private int HOLE_TUTORIAL = 5;

	private int END_TUTORIAL = 6;

	private int END_MESSAGE_TUTORIAL = 7;

	private int END_MESSAGE_TUTORIAL2 = 8;

	private int CLEAN_TUTORIAL = 9;

	private int REMEMBER_NOT_VALID = 10;

	private int POWERUPS_TUTORIAL = 11;

	private int POWERUPS_TUTORIAL2 = 12;

	/// <summary>
	/// Holds -1 until the first marker at 2 s, and OnGUI shows that as the welcome line.
	/// </summary>
	private int state;

	private int move_time = 2;

	private int more_move_time = 8;

	private int planet_time = 12;

	private int more_planet_time = 21;

	private int comet_time = 28;

	private int hole_time = 35;

	private int powerups_time = 45;

	private int powerups_time2 = 50;

	private int end_time = 55;

	private int end_message_time = 60;

	private int end_message_time2 = 70;

	/// <summary>
	/// This is the last marker. With no later one, the state stays CLEAN_TUTORIAL once 80 s have
	/// passed.
	/// </summary>
	private int erase_time = 80;

	private Globals globals;

	private float labelBodyX = 10f;

	private float labelBodyY;

	private float labelBodyW = 350f;

	private float labelBodyH = 200f;

	private float labelBodyF = 21f;

	/// <summary>
	/// Looked up by name in Start and moved once when the power-up state begins. It is null if the
	/// scene lacks such an object, and the move would then throw.
	/// </summary>
	private GameObject ice;

	private GameObject burguer;

	private bool powerups_set;

	public virtual void Start()
	{
		// Throws if no object named 'globals' exists, since Find then returns null.
		this.globals = (Globals)GameObject.Find("globals").GetComponent(typeof(Globals));
		this.ice = GameObject.Find("iceslow");
		this.burguer = GameObject.Find("burger");
		this.state = -1;
		// Font and label box follow the screen size: a 1920x1080 screen gives font 48, x 48, width
		// 1824, y 864 and height 216.
		this.tutorialStyle.fontSize = Screen.width / 40;
		this.labelBodyW = Screen.width * 0.95f;
		this.labelBodyX = Screen.width * 0.025f;
		this.labelBodyY = Screen.height * 0.8f;
		this.labelBodyH = Screen.height * 0.2f;
		// The flag is written at the start, so leaving the level early still counts as played.
		PlayerPrefs.SetInt("AlreadyPlayedTutorial2", 1);
		PlayerPrefs.Save();
		mobileIntegration.hideAd();
	}

	public virtual void Update()
	{
		// Truncated to whole seconds, so 45.9 s gives 45 and selects POWERUPS_TUTORIAL. Seconds
		// that match no marker leave the state unchanged.
		int seconds = (int)Time.timeSinceLevelLoad;
		if (seconds == this.move_time)
		{
			this.state = this.MOVE_TUTORIAL;
		}
		else if (seconds == this.more_move_time)
		{
			this.state = this.MORE_MOVE_TUTORIAL;
		}
		else if (seconds == this.planet_time)
		{
			this.state = this.PLANET_TUTORIAL;
		}
		else if (seconds == this.more_planet_time)
		{
			this.state = this.MORE_PLANET_TUTORIAL;
		}
		else if (seconds == this.comet_time)
		{
			this.state = this.COMET_TUTORIAL;
		}
		else if (seconds == this.hole_time)
		{
			this.state = this.HOLE_TUTORIAL;
		}
		else if (seconds == this.powerups_time)
		{
			this.state = this.POWERUPS_TUTORIAL;
		}
		else if (seconds == this.powerups_time2)
		{
			this.state = this.POWERUPS_TUTORIAL2;
		}
		else if (seconds == this.end_time)
		{
			this.state = this.END_TUTORIAL;
		}
		else if (seconds == this.end_message_time)
		{
			this.state = this.END_MESSAGE_TUTORIAL;
		}
		else if (seconds == this.end_message_time2)
		{
			this.state = this.END_MESSAGE_TUTORIAL2;
		}
		else if (seconds == this.erase_time)
		{
			// OnGUI has no case for CLEAN_TUTORIAL, so the text disappears from 80 s on for the
			// rest of the level.
			this.state = this.CLEAN_TUTORIAL;
		}
	}

	public virtual void OnGUI()
	{
		// Pausing hides the text and delays the Globals and position changes, while the timeline
		// in Update continues.
		if (!this.globals.PAUSE)
		{
			string s = string.Empty;
			if (this.state == -1)
			{
				s = "Welcome to the wizard challenge on Mayan Prophecy!";
				Functions.showLabel(this.labelBodyX, this.labelBodyY, this.labelBodyW, this.labelBodyH, this.labelBodyF, s);
			}
			else if (this.state == this.MOVE_TUTORIAL)
			{
				s = "You have to throw planets to the sun";
				Functions.showLabel(this.labelBodyX, this.labelBodyY, this.labelBodyW, this.labelBodyH, this.labelBodyF, s);
			}
			else if (this.state == this.MORE_MOVE_TUTORIAL)
			{
				s = "You can throw the planets by sliding over them";
				Functions.showLabel(this.labelBodyX, this.labelBodyY, this.labelBodyW, this.labelBodyH, this.labelBodyF, s);
			}
			else if (this.state == this.PLANET_TUTORIAL)
			{
				s = "You can throw again a planet, it dosen't matter it it is in movement";
				Functions.showLabel(this.labelBodyX, this.labelBodyY, this.labelBodyW, this.labelBodyH, this.labelBodyF, s);
				// Reapplied on every GUI event while PLANET_TUTORIAL holds, so any other change to
				// planetFreq during that span is overwritten.
				this.globals.planetFreq = 7f;
			}
			else if (this.state == this.MORE_PLANET_TUTORIAL)
			{
				s = "the sun will avoid the planets";
				Functions.showLabel(this.labelBodyX, this.labelBodyY, this.labelBodyW, this.labelBodyH, this.labelBodyF, s);
			}
			else if (this.state == this.COMET_TUTORIAL)
			{
				s = "Comets will help the sun to lose mass and size, keep the sun out of them!";
				Functions.showLabel(this.labelBodyX, this.labelBodyY, this.labelBodyW, this.labelBodyH, this.labelBodyF, s);
				this.globals.cometFreq = 21f;
			}
			else if (this.state == this.HOLE_TUTORIAL)
			{
				s = "Black holes will attract planets too, and will absorb some of them";
				Functions.showLabel(this.labelBodyX, this.labelBodyY, this.labelBodyW, this.labelBodyH, this.labelBodyF, s);
				this.globals.holeFreq = 35f;
			}
			else if (this.state == this.POWERUPS_TUTORIAL)
			{
				s = "Sometimes power ups will apear on the screen, test some of them";
				Functions.showLabel(this.labelBodyX, this.labelBodyY, this.labelBodyW, this.labelBodyH, this.labelBodyF, s);
				// Guards the move so the objects are repositioned once, although OnGUI runs
				// several times per frame.
				if (!this.powerups_set)
				{
					// Vector3 is a struct, so the position is copied, its y is set (-200 here, 200
					// for the other object), and the copy is written back.
					Vector3 icePosition = this.ice.transform.position;
					icePosition.y = -200;
					this.ice.transform.position = icePosition;
					Vector3 burguerPosition = this.burguer.transform.position;
					burguerPosition.y = 200;
					this.burguer.transform.position = burguerPosition;
					this.powerups_set = true;
				}
			}
			else if (this.state == this.POWERUPS_TUTORIAL2)
			{
				s = "Here you have 'ice motion' that will slow down the sun, and 'big meal' which will make the sun grow a lot!";
				Functions.showLabel(this.labelBodyX, this.labelBodyY, this.labelBodyW, this.labelBodyH, this.labelBodyF, s);
			}
			else if (this.state == this.END_TUTORIAL)
			{
				s = "Your goal is to colapse the sun amb make it explode!";
				Functions.showLabel(this.labelBodyX, this.labelBodyY, this.labelBodyW, this.labelBodyH, this.labelBodyF, s);
			}
			else if (this.state == this.END_MESSAGE_TUTORIAL)
			{
				s = "With your help, we will achieve the Mayan Prophecy!";
				Functions.showLabel(this.labelBodyX, this.labelBodyY, this.labelBodyW, this.labelBodyH, this.labelBodyF, s);
			}
			else if (this.state == this.END_MESSAGE_TUTORIAL2)
			{
				s = "Practice a little bit and try to beat the world record!";
				Functions.showLabel(this.labelBodyX, this.labelBodyY, this.labelBodyW, this.labelBodyH, this.labelBodyF, s);
			}
		}
	}
}
