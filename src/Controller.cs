/*
 * Runs one pool table scene. Start spawns the cue ball and opens in placement mode, where
 * FixedUpdate drags the ball while the other balls are frozen. The player then aims by turning the
 * camera and cue around the ball, charges power with a held button, and fires through the action
 * coroutine. Public static flags (foul, mana, next, again, p1win, p2win) are consumed in Update to
 * pass the turn, re-aim, re-place the ball or end the game. OnGUI draws one screen, checked in
 * this order: game over, paused, placement, spin picker, play. Global.mode 0 shows a two-player
 * scoreboard; mode 1 shows a countdown and the number of balls left.
 */
using UnityEngine;

using System.Collections;

[System.Serializable]
public class Controller : MonoBehaviour
{
	
	// variable to assign the ball prefab
	public GameObject ball_pre;
	// variable to assign the ball from game scene
	private GameObject ball_main;
	// variable to assign the cue from the scene
	public GameObject danda;
	// variabe to assign the point of view camera
	public GameObject top_cam;

	// variable to assign all the balls including white ball
	public GameObject balluu;

	/// <summary>
	/// Looked up by name, so each one becomes null once that object is gone from the scene; the
	/// scoreboard and the freeze and unfreeze loops test for null.
	/// </summary>
	private GameObject ball1, ball2, ball3, ball4, ball5,ball6, ball7, ball8, ball9;
	/// <summary>
	/// Camera forward at the moment of the shot; action uses only its x and z parts, so the cue is
	/// pushed level with the table.
	/// </summary>
	public static Vector3 dir;//direction of the ray
	/// <summary>
	/// Only x and z are ever assigned and y keeps its default of 0, so the aiming ray stays
	/// horizontal.
	/// </summary>
	private Vector3 fwd;       //direction in which ray is shot
	/// <summary>
	/// force is the drag from where the touch began, not the change in the last frame.
	/// </summary>
	private Vector2 startPos, endPos, force;//Touch input taken for camera rotation
	/// <summary>
	/// Touch position in screen pixels for the spin picker; regen resets it.
	/// </summary>
	private Vector2 mpos;
	//All the parameters needed for the pool bar
	private float native_width = 1280;
	private float native_height = 800;
	/// <summary>
	/// Seconds into the current power ramp; set back to 0 at each end of a ramp and on release.
	/// </summary>
	private float charge_time = 0;
	/// <summary>
	/// Shot strength from 0 to 5, set while the hit button is held and read by action.
	/// </summary>
	public static float power;
	private float stime;
	private float svalue;
	private float turn_time;


	/// <summary>
	/// Seconds left in mode 1; it starts at 181 and ends the game at 1 or less.
	/// </summary>
	public static float rem_time;
	/// <summary>
	/// True while the cue ball is being placed: it blocks aiming and the laser, and it lets
	/// FixedUpdate move the ball.
	/// </summary>
	public static bool mset;

	//parameters for cue ball selection
	private float hph,hpv;
	/// <summary>
	/// Parity picks the ramp direction: even ramps power up, odd ramps it down.
	/// </summary>
	private int inc_dec = 0;

	//for calculating the remaining balls of the game
	private int nobs;

	//all the static values for scripts to use it accross
	public static int adc = 0;
	/// <summary>
	/// Per-player levels. Each shot steps the shooter's level 3500, 3250, 3000, 2800 and then
	/// holds. The level button resets it to 3500.
	/// </summary>
	public static int clevel1;
	public static int clevel2;
	public static string name1 = null;
	public static string name2 = null;
	/// <summary>
	/// True while it is player 1's turn; every turn change flips it.
	/// </summary>
	public static bool player1;
	/// <summary>
	/// Set once balls 1 to 8 are all missing from the scene.
	/// </summary>
	public static bool p9;
	/// <summary>
	/// foul, next, mana and again are public static, so other code can raise them; Update clears
	/// each one when it acts on it.
	/// </summary>
	public static bool foul = false;
	public static bool next = false;
	public static bool mana = false;
	public static bool again = false;
	public static bool isGameOver = false;
	bool isGamePaused = false;
	bool hit_released;
	bool shot = false;
	bool shooting = false;
	/// <summary>
	/// Set each frame on touch devices from the camera height, keeping it between 23 and 40.
	/// </summary>
	bool can_lower,can_raise,top_view;
	public static bool fs = false;
	public static bool p1win = false;
	public static bool p2win = false;
	/// <summary>
	/// False until the first placement is confirmed. Before that the ball's x is held in 36..52,
	/// and after it in -19..52.
	/// </summary>
	bool fmanna = false;
	bool you_win = false;
	/// <summary>
	/// True while the spin picker screen is open; aiming is blocked during it.
	/// </summary>
	bool cue_point = false;
	public static bool splash;

	//variable created for the laser on the cue
	public LineRenderer lr;
	RaycastHit mid_hit;

	//AllTextures used in the game
	public Texture pb_bg;
	public Texture pb;
	/// <summary>
	/// Indexed 0..6 for balls 1..7 on the scoreboard.
	/// </summary>
	public Texture [] solid = new Texture[7];
	public Texture [] stripe = new Texture[1];
	public Texture queen;
	public Texture score_bg;
	public Texture time_bg;
	public Texture teer;
	public Texture fade;
	public Texture dot;
	public Texture dark;
	public Texture gamepaused;
	public Texture gameover;
	/// <summary>
	/// Indexed by Global.p1 and Global.p2.
	/// </summary>
	public Texture [] flags = new Texture[10];


	//GUI button styles for imageButtons
	public GUIStyle labelStyle;
	public GUIStyle timeStyle;
	public GUIStyle newStyle;

	public GUIStyle hit_btn;
	public GUIStyle camu_3d;
	public GUIStyle camu_t;
	public GUIStyle point;
	public GUIStyle cueball;
	public GUIStyle pause;
	public GUIStyle mainmenu;
	public GUIStyle restart;
	public GUIStyle resume;
	public GUIStyle done;
	public GUIStyle l1;
	public GUIStyle l2;
	public GUIStyle l3;
	public GUIStyle l4;

	//All audio clips which need to b played
	public AudioClip chalk;
	public AudioClip hit_sound;

	//created physics material which is used for cue ball point
	public PhysicMaterial bounce;

	//calls once at the inital start of the application
	void Start () {

		// Shows the ads before anything else is set up.
		AdsManager.SharedObject ().ShowHeyzapInterstitial ();
		AdsManager.SharedObject ().ShowBanner ();

		// Time scale is set to normal for proper physics performance
		Time.timeScale = 1;

		name1 = Global.name1;
		name2 = Global.name2;
		bounce.bounciness = 0.5f;
		// Default spin-picker touch position in pixels; regen sets the same value.
		mpos = new Vector2 (140, native_height - (170+260));

		// Spawns the cue ball and puts the camera 25 units along +x at height 30, with a yaw of
		// 270 so it faces back toward the ball. The cue is placed 17 units along +x at height
		// 20.8.
		ball_main  = Instantiate (ball_pre) as GameObject;
		transform.eulerAngles = new Vector3 (15, 270, 0);
		danda.transform.eulerAngles = new Vector3 (358, 90, 0);
		transform.position = new Vector3 (ball_main.transform.position.x+25,30,ball_main.transform.position.z);
		danda.transform.position = new Vector3 (ball_main.transform.position.x+17,20.8f,ball_main.transform.position.z);
		// Balls 1 to 9 are resolved by name; balls not in the scene stay null.
		ball1=GameObject.Find("ball_1");
		ball2=GameObject.Find("ball_2");
		ball3=GameObject.Find("ball_3");
		ball4=GameObject.Find("ball_4");
		ball5=GameObject.Find("ball_5");
		ball6=GameObject.Find("ball_6");
		ball7=GameObject.Find("ball_7");
		ball8=GameObject.Find("ball_8");
		ball9 = GameObject.Find ("ball_9");
		isGameOver = false;
		p9 = false;
		p1win = false;
		p2win = false;
		// 181 seconds makes the clock first read 03 : 01.
		rem_time = 181;
		// The game opens in placement mode with every ball frozen and the cue hidden.
		mset = true;
		manna_set ();
		top_cam.SetActive (true);
		danda.SetActive (false);
		shooting = false;
		hit_released = true;
		can_lower = true;
		can_raise = true;
		fs = false;
		foul = false;
		next = false;
		mana = false;
		again = false;
		// Both players start at the top level.
		clevel1 = 3500;
		clevel2 = 3500;
		adc = 0;
		splash = true;
	}

	//initialises the replaced ball on the table
	IEnumerator manna_gya(){
		// Waits one scaled second, so a pause also holds this coroutine, then spawns a new cue
		// ball and re-enters placement.
		yield return new WaitForSeconds(1.0f);
		print ("hi");
		ball1=GameObject.Find("ball_1");
		ball2=GameObject.Find("ball_2");
		ball3=GameObject.Find("ball_3");
		ball4=GameObject.Find("ball_4");
		ball5=GameObject.Find("ball_5");
		ball6=GameObject.Find("ball_6");
		ball7=GameObject.Find("ball_7");
		ball8=GameObject.Find("ball_8");
		// With all eight gone, only ball_9 can remain; this is the same test that Update runs on
		// next.
		if(ball1 == null && ball2 == null && ball3 == null && ball4 == null && ball5 == null && ball6 == null && ball7 == null && ball8 ==null){
			Debug.Log("9ball");
			p9 = true;
		}
		// ball_main is pointed at the new instance, so aiming, the laser and regen follow this
		// ball from now on.
		ball_main  = Instantiate (ball_pre) as GameObject;
		mset = true;
		manna_set ();
	}

	//cacluates the rules at time intervals
	void Update () {

		// Escape toggles the pause. Setting timeScale to 0 stops physics and scaled waits until
		// resume sets it back to 1.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!isGameOver && !isGamePaused) {
				if (PlayerPrefs.GetInt ("sound") == 0)
					audio.PlayOneShot (hit_sound);

				AdsManager.SharedObject().ShowAdmobInterstitial();
				isGamePaused = true;
				Time.timeScale = 0;
			}
			else if(!isGameOver && isGamePaused) {
				if (PlayerPrefs.GetInt ("sound") == 0)
					audio.PlayOneShot (hit_sound);
				isGamePaused = false;
				Time.timeScale = 1;
			}
			
		}

		// Both flags must be set. A win ends the game; otherwise the turn passes and the cue ball
		// is respawned. The flags are cleared first so this branch runs only once.
		if (foul && mana) {
			if (p1win || p2win) {
				AdsManager.SharedObject ().ShowAdmobInterstitial ();
				foul = false;
				mana = false;
				isGameOver = true;
				Time.timeScale = 0;
			} else {
				foul = false;
				mana = false;
				Debug.Log ("MANNA GYAA");
				if (player1) {
					player1 = false;
				} else {
					player1 = true;
				}
				StartCoroutine (manna_gya ());
			}
		}
		// next marks the end of a shot. If again is set, the same player shoots again. Otherwise
		// the turn passes, and the next player places the ball after a foul or simply re-aims if
		// there was none.
		if (next == true) {
			next=false;
			ball1=GameObject.Find("ball_1");
			ball2=GameObject.Find("ball_2");
			ball3=GameObject.Find("ball_3");
			ball4=GameObject.Find("ball_4");
			ball5=GameObject.Find("ball_5");
			ball6=GameObject.Find("ball_6");
			ball7=GameObject.Find("ball_7");
			ball8=GameObject.Find("ball_8");
			if(ball1 == null && ball2 == null && ball3 == null && ball4 == null && ball5 == null && ball6 == null && ball7 == null && ball8 ==null){
				Debug.Log("9ball");
				p9 = true;
			}
			if(again == true ) {
				again = false;
				foul = false;
				regen ();
			}
			else {
				if (player1) {
					player1 = false;
				} else {
					player1 = true;
				}
				if(foul) {
					foul=false;
					Debug.Log("FOULLL");
					mset=true;
					manna_set ();
				}
				else regen ();
			}
			
		}

		if (Application.isEditor) {
			// Editor-only mouse aiming. Holding the button turns the view at up to 1 degree per
			// frame, ramped in by turn_time.
			if (Input.GetMouseButton (0) && hit_released == true && shooting == false && mset == false && cue_point == false) {
				turn_time = turn_time + Time.deltaTime;
				// Camera and cue are turned about the same point, axis and angle, so they stay
				// lined up on the ball.
				transform.RotateAround (ball_main.transform.position, Vector3.up, Mathf.Lerp (0, -1, turn_time));
				danda.transform.RotateAround (ball_main.transform.position, Vector3.up, Mathf.Lerp (0, -1, turn_time));
			}
			else {
				turn_time=0;
			}

		}
		else {
			// Bounds for the drag that raises and lowers the camera below: it moves 0.2 per frame
			// and stops at 40 going up or 23 going down.
			if(transform.position.y >= 40)
				can_raise = false;
			else can_raise = true;
			if(transform.position.y <= 23)
				can_lower = false;
			else can_lower = true;

			// Aiming is blocked while the power is charging (hit_released false), during a shot
			// (shooting), during placement (mset) or in spin selection (cue_point).
			if (Input.touchCount > 0 && hit_released == true && shooting == false && mset == false && cue_point == false) {

				// Only the first touch is read.
				Touch touch = Input.GetTouch (0);
				switch (touch.phase) {
				case TouchPhase.Began:
					startPos = touch.position;
					break;

				case TouchPhase.Moved: 
					endPos = touch.position;
					force = endPos - startPos;
					
					if(mset == false) {

						// In top view the turn is the sum of this frame's x and y touch movement,
						// ramped in by turn_time.
						if(top_view ==true) {
							turn_time = turn_time + Time.deltaTime;
							transform.RotateAround (ball_main.transform.position, Vector3.up, Mathf.Lerp (0, touch.deltaPosition.y+touch.deltaPosition.x, turn_time));
							danda.transform.RotateAround (ball_main.transform.position, Vector3.up, Mathf.Lerp (0, touch.deltaPosition.y+touch.deltaPosition.x, turn_time));
						}
						else {

							// A vertical move of more than 3 pixels in a frame raises or lowers
							// the camera; smaller moves only turn it.
							if (touch.deltaPosition.y > 3 && can_raise) {
								transform.position = new Vector3 (transform.position.x, transform.position.y + 0.2f,
		                    transform.position.z);
							}
							else if (touch.deltaPosition.y < -3 && can_lower) {
								transform.position = new Vector3 (transform.position.x, transform.position.y - 0.2f,
		                    transform.position.z);
							}
							turn_time = turn_time + Time.deltaTime;
							// force is measured from where the touch began, so a longer drag turns
							// faster. Lerp clamps turn_time at 1, which makes the turn rate ramp up
							// over the first second and then hold.
							transform.RotateAround (ball_main.transform.position, Vector3.up, Mathf.Lerp (0, force.x / 20, turn_time));
							danda.transform.RotateAround (ball_main.transform.position, Vector3.up, Mathf.Lerp (0, force.x / 20, turn_time));
						}



					}
					break;

				case TouchPhase.Ended:
					// Ending the touch restarts the turn ramp from zero.
					turn_time=0;

					break;
				}
			}
		}

		// Draws the laser from the cue ball to the first thing hit along the camera's level
		// forward direction. If the ray hits nothing, the line keeps its previous end points.
		if (shooting==false && mset==false ) {
			//Ray Casting to cast the ray in forward Direction
			fwd.x=Camera.main.transform.TransformDirection (Vector3.forward).x;
			fwd.z=Camera.main.transform.TransformDirection (Vector3.forward).z;
			lr.SetVertexCount (2);
			if (Physics.Raycast(ball_main.transform.position, fwd, out mid_hit))
			{
				lr.SetPosition (0, ball_main.transform.position);
				lr.SetPosition (1, mid_hit.point);
			}
		}
		else{
			// Hides the laser during a shot or while placing.
			lr.SetVertexCount (0);
		}
	}

	//calculates the ball movements to make the physcis consistent
	void FixedUpdate(){
		
		// Each touch that moved this step shifts the ball by a fixed 0.2 per axis, using only the
		// sign of the movement. Dragging right lowers x and dragging up lowers z. For example, x
		// 50 becomes 49.8.
		if (mset == true) {
			foreach (Touch touch in Input.touches) {
				if(touch.phase == TouchPhase.Moved){

					if(touch.deltaPosition.x > 0){
						ball_main.transform.position = new Vector3(ball_main.transform.position.x-0.2f,
                                                         ball_main.transform.position.y,
                                                         ball_main.transform.position.z);
					}
					else if(touch.deltaPosition.x < 0) {
						ball_main.transform.position= new Vector3(ball_main.transform.position.x+0.2f,
			                                         ball_main.transform.position.y,
			                                         ball_main.transform.position.z);
					}

					if(touch.deltaPosition.y > 0){
						ball_main.transform.position = new Vector3(ball_main.transform.position.x,
                               ball_main.transform.position.y,ball_main.transform.position.z-0.2f);
					}
					else if(touch.deltaPosition.y < 0) {
						ball_main.transform.position= new Vector3(ball_main.transform.position.x,
			                               ball_main.transform.position.y,ball_main.transform.position.z+0.2f);
					}
					// Before the first confirmed placement, x is held in 36..52; after it, in
					// -19..52.
					if(fmanna == true){
						ball_main.transform.position = new Vector3( Mathf.Clamp (ball_main.transform.position.x, -19, 52),
                                                           ball_main.transform.position.y,ball_main.transform.position.z);
					}
					else{
						ball_main.transform.position = new Vector3( Mathf.Clamp (ball_main.transform.position.x, 36, 52),
                                                           ball_main.transform.position.y,ball_main.transform.position.z);
					}
					// z is always held between -34 and -1.9.
					ball_main.transform.position = new Vector3(ball_main.transform.position.x, ball_main.transform.position.y,
		                                              Mathf.Clamp (ball_main.transform.position.z, -34,-1.9f));
					// Clearing the velocities stops the physics engine from carrying the ball on
					// after it is moved by hand.
					ball_main.rigidbody.velocity=Vector3.zero;
					ball_main.rigidbody.angularVelocity=Vector3.zero;
			    }
			}
		}
	}

	// gives the force to the head
	IEnumerator action(){
		// The shot is two pushes on the cue: first back by 400 times power, then, after 0.4 scaled
		// seconds, forward by 1000 times power. At power 5 these are 2000 and 5000, scaled by
		// dir's x and z.
		dir=Camera.main.transform.forward;
		// shooting hides the laser and the power controls and blocks aiming until regen clears it.
		shooting = true;
		cammove ();
		danda.rigidbody.AddForce (dir.x * -400 * power, 0, dir.z * -400 * power);
		yield return new WaitForSeconds (0.4f);
		danda.rigidbody.AddForce (dir.x * 1000 * power, 0, dir.z * 1000 * power);
		// The shooter's level steps down once per shot and stays at 2800.
		if (player1) {
		if(clevel1 == 3500) clevel1 = 3250;
		else if(clevel1 == 3250) clevel1 = 3000;
		else if(clevel1 == 3000) clevel1 = 2800;
		}
		else {
			if(clevel2 == 3500) clevel2 = 3250;
			else if(clevel2 == 3250) clevel2 = 3000;
			else if(clevel2 == 3000) clevel2 = 2800;
		}
	}

	//regenerate all the inital variable to normal
	void regen(){
		// Puts the camera and cue back behind the cue ball with the same offsets as Start, shows
		// the cue and ends shooting so aiming and the power controls return. It also resets the
		// spin and sets portaudi's animation flags.
		print ("hi");
		portaudi.anim = false;
		portaudi.animstop = true;
		transform.eulerAngles = new Vector3 (15, 270, 0);
		danda.transform.eulerAngles = new Vector3 (358, 90, 0);
		transform.position = new Vector3 (ball_main.transform.position.x+25,30,ball_main.transform.position.z);
		danda.transform.position = new Vector3 (ball_main.transform.position.x+17,20.8f,ball_main.transform.position.z);
		danda.SetActive (true);
		// The top camera is left on only when top view is chosen.
		if (top_view)
			top_cam.SetActive (true);
		else
			top_cam.SetActive (false);
		shooting = false;
		bounce.bounciness = 0.5f;
		mpos = new Vector2 (140, native_height - (170+260));
	}

	void cammove(){
		if (transform.eulerAngles.y < 90) {
		} else if (transform.eulerAngles.y < 270) {
		} else {
		}
	}

	//freezes all the balls on the table while the cue ball is placed
	void manna_set(){
		// Hides the cue, shows the top camera and freezes every ball that is still present, so the
		// cue ball can be dragged without moving them.
		danda.SetActive (false);
		top_cam.SetActive (true);
		ball1=GameObject.Find("ball_1");
		ball2=GameObject.Find("ball_2");
		ball3=GameObject.Find("ball_3");
		ball4=GameObject.Find("ball_4");
		ball5=GameObject.Find("ball_5");
		ball6=GameObject.Find("ball_6");
		ball7=GameObject.Find("ball_7");
		ball8=GameObject.Find("ball_8");
		ball9 = GameObject.Find ("ball_9");
		if (ball1 !=null)
			ball1.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		if (ball2 !=null)
			ball2.rigidbody.constraints= RigidbodyConstraints.FreezeAll;
		if (ball3 !=null)
			ball3.rigidbody.constraints= RigidbodyConstraints.FreezeAll;
		if (ball4 !=null)
			ball4.rigidbody.constraints= RigidbodyConstraints.FreezeAll;
		if (ball5 !=null)
			ball5.rigidbody.constraints= RigidbodyConstraints.FreezeAll;
		if (ball6 !=null)
			ball6.rigidbody.constraints= RigidbodyConstraints.FreezeAll;
		if (ball7 !=null)
			ball7.rigidbody.constraints= RigidbodyConstraints.FreezeAll;
		if (ball8 !=null)
			ball8.rigidbody.constraints= RigidbodyConstraints.FreezeAll;
		if(ball9 !=null)
			ball9.rigidbody.constraints= RigidbodyConstraints.FreezeAll;
	}

	//Creates all the GUI elements on the scene
	void OnGUI () {

		// Set the GUI matrix so the GUI will be scaled properly
		float rx = Screen.width / native_width;
		float ry = Screen.height / native_height;
		GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(rx, ry, 1));



		// Only one branch of this chain draws per call, so the game over screen hides the pause
		// menu, the pause menu hides placement, and so on.
		if (isGameOver) {
			GUI.DrawTexture(new Rect(0,0,native_width,native_height),dark);
			GUI.DrawTexture(new Rect((native_width/2)-(gameover.width/2),200,gameover.width,gameover.height),gameover);
			if(Global.mode == 0) {
				if(p1win) {
					GUI.Label (new Rect (0, 340, 1280, 100), name1 + " WINS...", newStyle);
				}
				else if(p2win) {
					GUI.Label (new Rect (0, 340, 1280, 100), name2 + " WINS...", newStyle);
				}
			}
			else if(Global.mode == 1) {
				if(you_win == true)
					GUI.Label(new Rect (0, 340, 1280, 100), "YOU WIN...", newStyle);
				else
					GUI.Label(new Rect (0, 340, 1280, 100), "TIME OVER...", newStyle);
			}
			// Both buttons leave the scene; restart reloads the current level, which runs Start
			// again.
			if (GUI.Button (new Rect(319,470,250,100), string.Empty, mainmenu)) {
				if (PlayerPrefs.GetInt ("sound") == 0)
					audio.PlayOneShot (hit_sound);
				Application.LoadLevel ("main_menu");
			}
			if (GUI.Button (new Rect(670,470,250,100), string.Empty, restart)) {
				if (PlayerPrefs.GetInt ("sound") == 0)
					audio.PlayOneShot (hit_sound);
				Application.LoadLevel (Application.loadedLevelName);
			}
		}

		//game paused menu when the game is paused (Call on backscreen as well)
		else if(isGamePaused) {
			GUI.DrawTexture (new Rect (0, 0, native_width, native_height), dark);
			GUI.DrawTexture (new Rect(native_width/2-gamepaused.width/2,native_height/2-gamepaused.height/2-60,gamepaused.width,gamepaused.height), gamepaused);
			if (GUI.Button (new Rect(150,470,250,100), string.Empty, mainmenu)) {
				if (PlayerPrefs.GetInt ("sound") == 0)
					audio.PlayOneShot (hit_sound);
				Application.LoadLevel ("main_menu");
			}
			if (GUI.Button (new Rect(495,470,250,100), string.Empty, restart)) {
				if (PlayerPrefs.GetInt ("sound") == 0)
					audio.PlayOneShot (hit_sound);
				Application.LoadLevel (Application.loadedLevelName);
			}
			if (GUI.Button (new Rect(840,470,250,100), string.Empty, resume)) {
				if (PlayerPrefs.GetInt ("sound") == 0)
					audio.PlayOneShot (hit_sound);
				isGamePaused = false;
				Time.timeScale = 1;
			}
		}

		//Displays the manna set message when the manna set is true
		else if (mset==true) {
			// In mode 0 fs picks the wording, and the name of the player whose turn it is is
			// shown.
			if(Global.mode == 0) {
				if(fs==false) {
					if(player1)
						GUI.Label (new Rect (0, 0, 1280, 100), name1+": Place The CueBall...",newStyle);
					else
						GUI.Label (new Rect (0, 0, 1280, 100), name2+": Place The CueBall...",newStyle);
				}
				else {
					if(player1)
						GUI.Label (new Rect (0, 0, 1280, 100), name1+": BALL IN HAND...",newStyle);
					else
						GUI.Label (new Rect (0, 0, 1280, 100), name2+": BALL IN HAND...",newStyle);
				}
				}
			else if(Global.mode == 1){
					GUI.Label (new Rect (0, 0, 1280, 100), "Place The CueBall...",newStyle);
			}

			// Confirming placement ends placement, unfreezes every remaining ball, widens the x
			// range for later placements and runs regen to aim from the new spot.
			if (GUI.Button (new Rect (1040, 10, 200, 200), string.Empty, done)) {
				mset = false;
				fmanna = true;
				ball1=GameObject.Find("ball_1");
				ball2=GameObject.Find("ball_2");
				ball3=GameObject.Find("ball_3");
				ball4=GameObject.Find("ball_4");
				ball5=GameObject.Find("ball_5");
				ball6=GameObject.Find("ball_6");
				ball7=GameObject.Find("ball_7");
				ball8=GameObject.Find("ball_8");
				ball9=GameObject.Find("ball_9");
				if(ball1!=null)
					ball1.rigidbody.constraints=RigidbodyConstraints.None;
				if(ball2!=null)
					ball2.rigidbody.constraints=RigidbodyConstraints.None;
				if(ball3!=null)
					ball3.rigidbody.constraints=RigidbodyConstraints.None;
				if(ball4!=null)
					ball4.rigidbody.constraints=RigidbodyConstraints.None;
				if(ball5!=null)
					ball5.rigidbody.constraints=RigidbodyConstraints.None;
				if(ball6!=null)
					ball6.rigidbody.constraints=RigidbodyConstraints.None;
				if(ball7!=null)
					ball7.rigidbody.constraints=RigidbodyConstraints.None;
				if(ball8!=null)
					ball8.rigidbody.constraints=RigidbodyConstraints.None;
				if(ball9!=null)
					ball9.rigidbody.constraints = RigidbodyConstraints.None;
				regen ();
			}		
		}

		else if(cue_point == true) {
			GUI.DrawTexture (new Rect (0, 0, native_width, native_height), dark);
			// RepeatButton is true while pressed; the dot follows the first touch only while it
			// moves.
			if (GUI.RepeatButton (new Rect(native_width/2-200,native_height/2-200,400,400), string.Empty, cueball) && Input.touchCount > 0) {
				Touch touch=Input.GetTouch(0);
				switch (touch.phase) {

				case TouchPhase.Moved:
					
					mpos=touch.position;
					// Screen x is divided by rx to turn pixels into design units.
					hph=mpos.x/rx;
					// Touch y counts up from the bottom of the screen, while GUI y counts down
					// from the top; both are scaled from pixels to design units.
					hpv=750-mpos.y/ry;

					break;


				}
				}
			// The dot is clamped even when untouched, so it stays within the picker area.
			hph=Mathf.Clamp (hph,500, 720);
			hpv=Mathf.Clamp (hpv,240, 500);

			GUI.DrawTexture (new Rect(hph,hpv,60,60), dot);
			if (GUI.Button (new Rect(1040,10,250,100), string.Empty, done)) {
				// Maps the dot's height from 240..500 onto bounciness 0..1; for example, hpv 370
				// gives 0.5.
				bounce.bounciness=(hpv-240)/260;
				cue_point=false;
			}
		}
			
		// Displays the other scene when not in manna set 
		else {

			// The power bar, camera toggle, spin button and level button are shown only while not
			// shooting.
			if(!shooting && !cue_point) {
				GUI.DrawTexture(new Rect(1200,175,63,450),pb_bg);
				//To increase the power of the hit by number of touches
				if(GUI.RepeatButton(new Rect(native_width-128,native_height-128,128,128),string.Empty,hit_btn))
				{
					hit_released = false;
					
					// Power ping-pongs while the button is held: 0 to 5 over the first second,
					// then 5 to 0 over the next, and so on.
					if(inc_dec%2 == 0) { 	
						charge_time+=Time.deltaTime ;
						// Lerp clamps its t argument, so once charge_time reaches 1 the result is
						// exactly 5 or 0 and the equality tests below can hit.
						power=Mathf.Lerp(0f,5f,charge_time);
						if(power==5){
							charge_time=0;
							inc_dec+=1;
						}
					}

					else{
						charge_time+=Time.deltaTime;
						power=Mathf.Lerp(5f,0f,charge_time);
						if(power==0){
							charge_time=0;
							inc_dec+=1;
						}
					}
					// The negative height draws the bar upward from y 605; full power gives 410
					// units.
					GUI.DrawTexture(new Rect(1205,605,55,-82*power),pb);
				}
				//Free the hit btn to hit ball after hitting power
				else if(Event.current.type.Equals(EventType.Repaint)&& hit_released == false) {
					hit_released = true;
					charge_time=0;
					inc_dec=0;
					stime=0;
					dir=Camera.main.transform.forward;
					// shooting guards against starting a second shot coroutine before regen runs.
					if(shooting == false) StartCoroutine (action ());
				}
				// Toggles between the top camera and the view behind the cue.
				if(top_view) {
					if (GUI.Button (new Rect(10,420,121,121), string.Empty, camu_t)) {
						top_cam.SetActive (false);
						top_view = false;
					}
				}
				else{
					if (GUI.Button (new Rect(10,420,121,121), string.Empty, camu_3d)) {
						top_cam.SetActive (true);
						top_view = true;
					}
				}
				if (GUI.Button (new Rect(10,550,100,100), string.Empty, point)) {
					cue_point=true;

				}
				//Power leve change button
				if (player1) {
					// The texture shows the current player's level. Pressing the button plays the
					// chalk sound and resets the level to 3500 from any step.
					if(clevel1 == 3500) {
						if(GUI.Button(new Rect(15,690,100,100),string.Empty,l1)) {
							if (PlayerPrefs.GetInt ("sound") == 0)
								audio.PlayOneShot (chalk);
							clevel1 = 3500;
						}
					}
					else if(clevel1 == 3250) {
						if(GUI.Button(new Rect(15,690,100,100),string.Empty,l2)) {
							if (PlayerPrefs.GetInt ("sound") == 0)
								audio.PlayOneShot (chalk);
							clevel1 = 3500;
						}
					}
					else if(clevel1 == 3000) {
						if(GUI.Button(new Rect(15,690,100,100),string.Empty,l3)) {
							if (PlayerPrefs.GetInt ("sound") == 0)
								audio.PlayOneShot (chalk);
							clevel1 = 3500;
						}
					}
					else if(clevel1 == 2800) {
						if(GUI.Button(new Rect(15,690,100,100),string.Empty,l4)) {
							if (PlayerPrefs.GetInt ("sound") == 0)
								audio.PlayOneShot (chalk);
							clevel1 = 3500;
						}
					}
				}
				else{
					if(clevel2 == 3500) {
						if(GUI.Button(new Rect(15,690,100,100),string.Empty,l1)) {
							if (PlayerPrefs.GetInt ("sound") == 0)
								audio.PlayOneShot (chalk);
							clevel2 = 3500;
						}
					}
					else if(clevel2 == 3250) {
						if(GUI.Button(new Rect(15,690,100,100),string.Empty,l2)) {
							if (PlayerPrefs.GetInt ("sound") == 0)
								audio.PlayOneShot (chalk);
							clevel2 = 3500;
						}
					}
					else if(clevel2 == 3000) {
						if(GUI.Button(new Rect(15,690,100,100),string.Empty,l3)) {
							if (PlayerPrefs.GetInt ("sound") == 0)
								audio.PlayOneShot (chalk);
							clevel2 = 3500;
						}
					}
					else if(clevel2 == 2800) {
						if(GUI.Button(new Rect(15,690,100,100),string.Empty,l4)) {
							if (PlayerPrefs.GetInt ("sound") == 0)
								audio.PlayOneShot (chalk);
							clevel2 = 3500;
						}
					}
				}
			}
			// Two-player scoreboard with flags, names, a turn marker and one icon per ball.
			if(Global.mode == 0 ) {
				GUI.DrawTexture(new Rect(116,15,1048,84),score_bg);
				GUI.DrawTexture(new Rect(35,0,123,100),flags[Global.p1]);
				GUI.DrawTexture(new Rect(1145,0,123,100),flags[Global.p2]);
				if (GUI.Button (new Rect(10, 120, 80, 80), string.Empty, pause)) {
					AdsManager.SharedObject().ShowAdmobInterstitial();
					isGamePaused = true;
					Time.timeScale = 0;
				}
				// A missing ball is drawn with the fade texture over its icon.
				if(ball1 != null)
					GUI.DrawTexture(new Rect(360,21,60,60), solid[0]);
				else{
					GUI.DrawTexture(new Rect(360,21,60,60), solid[0]);
					GUI.DrawTexture(new Rect(360,21,60,60),fade);
				}
				if(ball2 != null)
					GUI.DrawTexture(new Rect(424,21,60,60), solid[1]);
				else{
					GUI.DrawTexture(new Rect(424,21,60,60), solid[1]);
					GUI.DrawTexture(new Rect(424,21,60,60),fade);
				}
				if(ball3 != null)
					GUI.DrawTexture(new Rect(485,21,60,60), solid[2]);
				else{
					GUI.DrawTexture(new Rect(485,21,60,60), solid[2]);
					GUI.DrawTexture(new Rect(485,21,60,60),fade);
				}
				if(ball4 != null)
					GUI.DrawTexture(new Rect(548,21,60,60), solid[3]);
				else{
					GUI.DrawTexture(new Rect(548,21,60,60), solid[3]);
					GUI.DrawTexture(new Rect(548,21,60,60),fade);
				}
				if(ball5 != null)
					GUI.DrawTexture(new Rect(611,21,60,60), solid[4]);
				else{
					GUI.DrawTexture(new Rect(611,21,60,60), solid[4]);
					GUI.DrawTexture(new Rect(611,21,60,60),fade);
				}
				if(ball6 != null)
					GUI.DrawTexture(new Rect(674,21,60,60), solid[5]);
				else {
					GUI.DrawTexture(new Rect(674,21,60,60), solid[5]);
					GUI.DrawTexture(new Rect(674,21,60,60),fade);
				}
				if(ball7 != null)
					GUI.DrawTexture(new Rect(737,21,60,60), solid[6]);
				else {
					GUI.DrawTexture(new Rect(737,21,60,60), solid[6]);
					GUI.DrawTexture(new Rect(737,21,60,60),fade);
				}
				if(ball8 != null)
					GUI.DrawTexture(new Rect(798,21,60,60), queen);
				else{
					GUI.DrawTexture(new Rect(798,21,60,60), queen);
					GUI.DrawTexture(new Rect(798,21,60,60),fade);
				}
				if(ball9 != null)
					GUI.DrawTexture(new Rect(861,21,60,60), stripe[0]);
				else {
					GUI.DrawTexture(new Rect(861,21,60,60), stripe[0]);
					GUI.DrawTexture(new Rect(861,21,60,60),fade);
				}
				// labelStyle is shared, so its alignment is set for the names and then put back.
				labelStyle.alignment=TextAnchor.MiddleCenter;
				GUI.Label(new Rect(78,15,300,70),name1,labelStyle);
				GUI.Label(new Rect (900,15,300,70),name2,labelStyle);
				labelStyle.alignment=TextAnchor.UpperLeft;
				// The marker sits under the name of the player whose turn it is.
				if (player1)
					GUI.DrawTexture(new Rect(212, 83, 117, 19), teer);
				else
					GUI.DrawTexture (new Rect (950, 83, 117, 19), teer);
			}
			else if(Global.mode == 1) {
				// Time running out ends the round as a loss.
				if( rem_time <=1) {
					you_win = false;
					AdsManager.SharedObject().ShowAdmobInterstitial();
					isGameOver = true;
					Time.timeScale = 0;
				}
				else {
					GUI.DrawTexture (new Rect (20, 0, 1240, 90), time_bg);
					if (GUI.Button (new Rect (600, 5, 80, 80), string.Empty, pause)) {
						AdsManager.SharedObject().ShowAdmobInterstitial();
						isGamePaused = true;
						Time.timeScale = 0;
					}
					// No children left under balluu ends the round as a win.
					nobs = balluu.transform.childCount;
					if(nobs == 0){
						you_win = true;
						AdsManager.SharedObject().ShowAdmobInterstitial();
						isGameOver = true;
						Time.timeScale = 0;
					}
					GUI.Label (new Rect (890, 30, 100, 100),"Balls Remaining: "+nobs, timeStyle);
					// A 0 is always put before the minutes, and one is put before the seconds when
					// they are under 10. For example, 75 seconds shows 01 : 15 and 181 shows 03 :
					// 01.
					if (Mathf.FloorToInt ((rem_time % 60)) < 10)
						GUI.Label (new Rect (50, 30, 150, 100), "Time Remaining: 0" + Mathf.FloorToInt ((rem_time / 60)) + " : 0" + Mathf.FloorToInt ((rem_time % 60))  ,timeStyle);
					else
						GUI.Label (new Rect (50, 30, 150, 100), "Time Remaining: 0" + Mathf.FloorToInt ((rem_time / 60)) + " : " + Mathf.FloorToInt ((rem_time % 60))  ,timeStyle);
					// Counted down after drawing, so the clock shows 03 : 01 when placement ends.
					if (mset == false)
						rem_time = rem_time - (Time.deltaTime / 2);
				}
			}
		}
	}

}
