/*
 * Runs the front-end menus with Unity's immediate-mode GUI, using a set of boolean screen flags
 * instead of separate scenes. OnGUI draws the first flag that is set in its else-if chain, and its
 * buttons clear that flag and set the next one. Update walks the same chain backwards when Escape
 * is pressed. Start must run first, because it sets the main-screen flag and restores the saved
 * names. Choices leave through the shared Global fields (names, country indexes, mode) before the
 * "play" scene loads, and PlayerPrefs keeps the music, sound and name settings between runs.
 */
using System;
using UnityEngine;

[Serializable]
public class main_menu : MonoBehaviour
{
	/// <summary>
	/// Design resolution, set to 1280x800 in the constructor; every Rect in OnGUI is written in
	/// this space and scaled to the real screen.
	/// </summary>
	private float native_width;

	private float native_height;

	/// <summary>
	/// Seconds spent on the versus screen, used directly as the Lerp factor for its slide-in.
	/// </summary>
	private float vs_time;

	/// <summary>
	/// Screen flags; OnGUI tests isplay, ishelp, isquit, isname1, c1, isname2, c2 and vs in that
	/// order, so only the first one set is drawn.
	/// </summary>
	private bool isplay;

	private bool isquit;

	public GUIStyle rateStyle;

	public GUIStyle moreStyle;

	public Texture title;

	public Rect ratePos;

	public Rect morePos;

	public Texture bg;

	private bool ishelp;

	public GUIStyle labelStyle;

	public GUIStyle aus;

	public GUIStyle bel;

	public GUIStyle bra;

	public GUIStyle chi;

	public GUIStyle eng;

	public GUIStyle ger;

	public GUIStyle ire;

	public GUIStyle sco;

	public GUIStyle thi;

	public GUIStyle wal;

	private bool isname1;

	private bool c1;

	private bool isname2;

	private bool c2;

	private bool vs;

	public Texture vs_tex;

	public GUIStyle close;

	public Texture quit_bg;

	public Texture help_bg;

	public GUIStyle btc;

	public GUIStyle tp;

	public GUIStyle music_off;

	public GUIStyle music_on;

	public GUIStyle sound_off;

	public GUIStyle sound_on;

	public GUIStyle help;

	public GUIStyle yes;

	public GUIStyle no;

	public GUIStyle tbox1;

	public GUIStyle tbox2;

	public GUIStyle next;

	/// <summary>
	/// Indexed by Global.p1 and Global.p2, which the country buttons set to values 0 to 9, so this
	/// array needs all ten entries.
	/// </summary>
	public Texture[] flags = new Texture[10];

	public AudioClip bg_music;

	public AudioClip click_sound;

	public main_menu()
	{
		native_width = 1280f;
		native_height = 800f;
	}

	public virtual void Start()
	{
		// Resets the time scale so Time.deltaTime, which drives the versus animation, is not
		// scaled down.
		Time.timeScale = 1f;
		rateStyle.normal.background = (Texture2D)Resources.Load("MainMenu/rate-off");
		rateStyle.hover.background = (Texture2D)Resources.Load("MainMenu/rate-off");
		// Only the pressed state of the rate button uses a different texture.
		rateStyle.active.background = (Texture2D)Resources.Load("MainMenu/Srate-off");
		moreStyle.normal.background = (Texture2D)Resources.Load("MainMenu/more-games_off");
		moreStyle.hover.background = (Texture2D)Resources.Load("MainMenu/more-games_off");
		moreStyle.active.background = (Texture2D)Resources.Load("MainMenu/more-games_off");
		// These assignments replace any positions set in the Inspector.
		ratePos = new Rect(10f, 300f, 65f, 65f);
		morePos = new Rect(1100f, 650f, 150f, 50f);
		// A stored value of 0 means on; GetInt returns 0 for a key that was never saved, so music
		// and sound start on at first launch.
		if (PlayerPrefs.GetInt("music") == 0)
		{
			audio.loop = true;
			audio.clip = bg_music;
			audio.Play();
		}
		// GetString returns an empty string when nothing was saved, so the name fields start
		// blank.
		Global.name1 = PlayerPrefs.GetString("p1n");
		Global.name2 = PlayerPrefs.GetString("p2n");
		isplay = true;
	}

	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// On the main screen Escape opens the quit dialog; the later checks each step back one
			// screen.
			if (isplay)
			{
				if (PlayerPrefs.GetInt("sound") == 0)
				{
					audio.PlayOneShot(click_sound);
				}
				isplay = false;
				isquit = !isquit;
			}
			if (ishelp)
			{
				ishelp = false;
				isplay = true;
			}
			// Each check sets a flag that was already tested above it, so one press moves back
			// exactly one screen. For example, on the versus screen the vs check sets c2, and the
			// player 2 country picker shows on the next frame.
			if (isname1)
			{
				isplay = true;
				isname1 = false;
			}
			if (c1)
			{
				isname1 = true;
				c1 = false;
			}
			if (isname2)
			{
				c1 = true;
				isname2 = false;
			}
			if (c2)
			{
				isname2 = true;
				c2 = false;
			}
			if (vs)
			{
				c2 = true;
				vs = false;
			}
		}
	}

	public virtual void OnGUI()
	{
		// Per-axis scale from design space to the screen; a 1920x1200 screen gives x = y = 1.5, so
		// a 65-wide button is drawn 97.5 pixels wide.
		float x = Screen.width / native_width;
		float y = Screen.height / native_height;
		GUI.matrix = Matrix4x4.TRS(new Vector3(0f, 0f, 0f), Quaternion.identity, new Vector3(x, y, 1f));
		if (isplay)
		{
			GUI.DrawTexture(new Rect(0f, 0f, native_width, native_height), bg);
			GUI.DrawTexture(new Rect(300f, 40f, 680f, 308f), title);
			if (PlayerPrefs.GetInt("music") == 0)
			{
				// The music toggle saves its new state and stops or restarts the looping clip
				// right away.
				if (GUI.Button(new Rect(10f, 600f, 65f, 65f), string.Empty, music_on))
				{
					if (PlayerPrefs.GetInt("sound") == 0)
					{
						audio.PlayOneShot(click_sound);
					}
					PlayerPrefs.SetInt("music", 1);
					audio.Stop();
				}
			}
			else if (GUI.Button(new Rect(10f, 600f, 65f, 65f), string.Empty, music_off))
			{
				if (PlayerPrefs.GetInt("sound") == 0)
				{
					audio.PlayOneShot(click_sound);
				}
				PlayerPrefs.SetInt("music", 0);
				audio.loop = true;
				audio.clip = bg_music;
				audio.Play();
			}
			if (GUI.Button(ratePos, string.Empty, rateStyle))
			{
				SocialNetworks.ShareURL("King of 8 ball pool", "https://play.google.com/store/apps/details?id=com.example.billiards");
			}
			if (GUI.Button(morePos, string.Empty, moreStyle))
			{
				Application.OpenURL("https://play.google.com/store/search?q=examplemaker&c=apps");
			}
			// The sound toggle only changes the saved flag that every later click sound checks.
			if (PlayerPrefs.GetInt("sound") == 0)
			{
				if (GUI.Button(new Rect(10f, 400f, 65f, 65f), string.Empty, sound_on))
				{
					PlayerPrefs.SetInt("sound", 1);
				}
			}
			else if (GUI.Button(new Rect(10f, 400f, 65f, 65f), string.Empty, sound_off))
			{
				if (PlayerPrefs.GetInt("sound") == 0)
				{
					audio.PlayOneShot(click_sound);
				}
				PlayerPrefs.SetInt("sound", 0);
			}
			if (GUI.Button(new Rect(10f, 500f, 65f, 65f), string.Empty, help))
			{
				if (PlayerPrefs.GetInt("sound") == 0)
				{
					audio.PlayOneShot(click_sound);
				}
				// Clearing isplay is required; otherwise the main screen would keep priority over
				// help in the else-if chain.
				isplay = false;
				isquit = false;
				ishelp = true;
			}
			if (GUI.Button(new Rect(458f, 420f, 364f, 120f), string.Empty, tp))
			{
				if (PlayerPrefs.GetInt("sound") == 0)
				{
					audio.PlayOneShot(click_sound);
				}
				// Starts the two-name path: name 1, country 1, name 2, country 2, versus.
				isname1 = true;
				isplay = false;
			}
			if (GUI.Button(new Rect(317f, 550f, 646f, 120f), string.Empty, btc))
			{
				if (PlayerPrefs.GetInt("sound") == 0)
				{
					audio.PlayOneShot(click_sound);
				}
				// Sets mode 1 and loads the game directly, without the name and country screens.
				Global.mode = 1;
				Application.LoadLevel("play");
			}
		}
		else if (ishelp)
		{
			GUI.DrawTexture(new Rect(0f, 0f, native_width, native_height), bg);
			GUI.DrawTexture(new Rect(40f, 0f, 1200f, 700f), help_bg);
			if (GUI.Button(new Rect(1180f, 10f, 85f, 85f), string.Empty, close))
			{
				if (PlayerPrefs.GetInt("sound") == 0)
				{
					audio.PlayOneShot(click_sound);
				}
				isplay = true;
				ishelp = false;
				isquit = false;
			}
		}
		else if (isquit)
		{
			GUI.DrawTexture(new Rect(0f, 0f, native_width, native_height), bg);
			// Centres the dialog on the design space; quit_bg.width / 2 is integer division, so a
			// 600-wide texture gives x = 640 - 300 = 340.
			GUI.DrawTexture(new Rect(native_width / 2 - quit_bg.width / 2, native_height / 2 - quit_bg.height / 2, quit_bg.width, quit_bg.height), quit_bg);
			if (GUI.Button(new Rect(670f, 480f, 195f, 78f), string.Empty, no))
			{
				if (PlayerPrefs.GetInt("sound") == 0)
				{
					audio.PlayOneShot(click_sound);
				}
				isplay = true;
				isquit = false;
			}
			if (GUI.Button(new Rect(415f, 480f, 195f, 78f), string.Empty, yes))
			{
				Application.Quit();
			}
		}
		else if (isname1)
		{
			GUI.DrawTexture(new Rect(0f, 0f, native_width, native_height), bg);
			GUI.DrawTexture(new Rect(0f, 0f, native_width, native_height), bg);
			Global.name1 = GUI.TextField(new Rect(190f, 300f, 900f, 200f), Global.name1, tbox1);
			// Because && short-circuits, the Next button is not drawn until the name has at least
			// three characters.
			if (Global.name1.Length > 2 && GUI.Button(new Rect(515f, 580f, 250f, 100f), string.Empty, next))
			{
				if (PlayerPrefs.GetInt("sound") == 0)
				{
					audio.PlayOneShot(click_sound);
				}
				// Limits saved names to nine characters, so a ten-letter entry loses its last
				// letter before it is stored in "p1n".
				if (Global.name1.Length > 9)
				{
					Global.name1 = Global.name1.Substring(0, 9);
				}
				PlayerPrefs.SetString("p1n", Global.name1);
				c1 = true;
				isname1 = false;
			}
		}
		else if (c1)
		{
			GUI.DrawTexture(new Rect(0f, 0f, native_width, native_height), bg);
			GUI.Label(new Rect(0f, 100f, 1280f, 100f), "Select " + Global.name1 + " Country...", labelStyle);
			// The ten buttons form a 5x2 grid with columns 250 apart and rows at 220 and 420. Each
			// button stores its own index in Global.p1 and moves on to the player 2 name screen.
			if (GUI.Button(new Rect(35f, 220f, 212f, 146f), string.Empty, aus))
			{
				Global.p1 = 0;
				isname2 = true;
				c1 = false;
			}
			if (GUI.Button(new Rect(285f, 220f, 212f, 146f), string.Empty, eng))
			{
				Global.p1 = 4;
				isname2 = true;
				c1 = false;
			}
			if (GUI.Button(new Rect(535f, 220f, 212f, 146f), string.Empty, chi))
			{
				Global.p1 = 3;
				isname2 = true;
				c1 = false;
			}
			if (GUI.Button(new Rect(785f, 220f, 212f, 146f), string.Empty, sco))
			{
				Global.p1 = 7;
				isname2 = true;
				c1 = false;
			}
			if (GUI.Button(new Rect(1035f, 220f, 212f, 146f), string.Empty, wal))
			{
				Global.p1 = 9;
				isname2 = true;
				c1 = false;
			}
			if (GUI.Button(new Rect(35f, 420f, 212f, 146f), string.Empty, bel))
			{
				Global.p1 = 1;
				isname2 = true;
				c1 = false;
			}
			if (GUI.Button(new Rect(285f, 420f, 212f, 146f), string.Empty, thi))
			{
				Global.p1 = 8;
				isname2 = true;
				c1 = false;
			}
			if (GUI.Button(new Rect(535f, 420f, 212f, 146f), string.Empty, ire))
			{
				Global.p1 = 6;
				isname2 = true;
				c1 = false;
			}
			if (GUI.Button(new Rect(785f, 420f, 212f, 146f), string.Empty, ger))
			{
				Global.p1 = 5;
				isname2 = true;
				c1 = false;
			}
			if (GUI.Button(new Rect(1035f, 420f, 212f, 146f), string.Empty, bra))
			{
				Global.p1 = 2;
				isname2 = true;
				c1 = false;
			}
		}
		else if (isname2)
		{
			GUI.DrawTexture(new Rect(0f, 0f, native_width, native_height), bg);
			GUI.DrawTexture(new Rect(0f, 0f, native_width, native_height), bg);
			Global.name2 = GUI.TextField(new Rect(190f, 300f, 900f, 200f), Global.name2, tbox2);
			if (Global.name2.Length > 2 && GUI.Button(new Rect(515f, 580f, 250f, 100f), string.Empty, next))
			{
				if (PlayerPrefs.GetInt("sound") == 0)
				{
					audio.PlayOneShot(click_sound);
				}
				if (Global.name2.Length > 9)
				{
					Global.name2 = Global.name2.Substring(0, 9);
				}
				PlayerPrefs.SetString("p2n", Global.name2);
				c2 = true;
				isname2 = false;
			}
		}
		else if (c2)
		{
			GUI.DrawTexture(new Rect(0f, 0f, native_width, native_height), bg);
			GUI.Label(new Rect(0f, 100f, 1280f, 100f), "Select " + Global.name2 + " Country...", labelStyle);
			// Same grid and indexes as the player 1 picker, but each button stores its index in
			// Global.p2 and opens the versus screen.
			if (GUI.Button(new Rect(35f, 220f, 212f, 146f), string.Empty, aus))
			{
				Global.p2 = 0;
				vs = true;
				c2 = false;
			}
			if (GUI.Button(new Rect(285f, 220f, 212f, 146f), string.Empty, eng))
			{
				Global.p2 = 4;
				vs = true;
				c2 = false;
			}
			if (GUI.Button(new Rect(535f, 220f, 212f, 146f), string.Empty, chi))
			{
				Global.p2 = 3;
				vs = true;
				c2 = false;
			}
			if (GUI.Button(new Rect(785f, 220f, 212f, 146f), string.Empty, sco))
			{
				Global.p2 = 7;
				vs = true;
				c2 = false;
			}
			if (GUI.Button(new Rect(1035f, 220f, 212f, 146f), string.Empty, wal))
			{
				Global.p2 = 9;
				vs = true;
				c2 = false;
			}
			if (GUI.Button(new Rect(35f, 420f, 212f, 146f), string.Empty, bel))
			{
				Global.p2 = 1;
				vs = true;
				c2 = false;
			}
			if (GUI.Button(new Rect(285f, 420f, 212f, 146f), string.Empty, thi))
			{
				Global.p2 = 8;
				vs = true;
				c2 = false;
			}
			if (GUI.Button(new Rect(535f, 420f, 212f, 146f), string.Empty, ire))
			{
				Global.p2 = 6;
				vs = true;
				c2 = false;
			}
			if (GUI.Button(new Rect(785f, 420f, 212f, 146f), string.Empty, ger))
			{
				Global.p2 = 5;
				vs = true;
				c2 = false;
			}
			if (GUI.Button(new Rect(1035f, 420f, 212f, 146f), string.Empty, bra))
			{
				Global.p2 = 2;
				vs = true;
				c2 = false;
			}
		}
		else if (vs)
		{
			GUI.DrawTexture(new Rect(0f, 0f, native_width, native_height), bg);
			// Lerp clamps its factor to 0..1, so the slide-in finishes after one second and then
			// holds; vs_time is never reset here.
			vs_time += Time.deltaTime;
			GUI.DrawTexture(new Rect(590f, Mathf.Lerp(-100f, 350f, vs_time), 100f, 100f), vs_tex);
			// Both flags slide inward over one second; at vs_time = 0.5 the left flag is at -400 +
			// 0.5 * 540 = -130.
			GUI.DrawTexture(new Rect(Mathf.Lerp(-400f, 140f, vs_time), 250f, 400f, 278f), flags[Global.p1]);
			GUI.DrawTexture(new Rect(Mathf.Lerp(1680f, 740f, vs_time), 250f, 400f, 278f), flags[Global.p2]);
			GUI.Label(new Rect(Mathf.Lerp(-400f, 140f, vs_time), 550f, 400f, 100f), Global.name1, labelStyle);
			GUI.Label(new Rect(Mathf.Lerp(1680f, 740f, vs_time), 550f, 400f, 100f), Global.name2, labelStyle);
			if (GUI.Button(new Rect(515f, 580f, 250f, 100f), string.Empty, next))
			{
				if (PlayerPrefs.GetInt("sound") == 0)
				{
					audio.PlayOneShot(click_sound);
				}
				// Mode 0 marks the two-name path; mode 1 is set by the button that skips it.
				Global.mode = 0;
				Application.LoadLevel("play");
			}
		}
	}
}
