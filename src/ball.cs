/*
 * Drives one cue shot from strike to resolution using static flags shared with Controller. When
 * the cue stick's trigger touches this ball, the ball is pushed with a force built from Controller
 * values and the stick is disabled. After 0.5 s, stop is set. While stop is set, Update waits
 * until this ball and every numbered ball found at start move slower than 0.5. It then zeroes all
 * motion, flags a foul in mode 0 if no ball was touched, and starts resolve_shot. After 1.5 s,
 * resolve_shot either ends the game or sets Controller.next. Collisions record the first contact
 * and flag a wrong-ball foul.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ball : MonoBehaviour {

	private GameObject cue_stick;

	/// <summary>
	/// Found by name in Start; a ball that is absent then stays null and is skipped by every check
	/// below.
	/// </summary>
	private GameObject ball1 = null;
	private GameObject ball2 = null;
	private GameObject ball3 = null;
	private GameObject ball4 = null;
	private GameObject ball5 = null;
	private GameObject ball6 = null;
	private GameObject ball7 = null;
	private GameObject ball8 = null;
	private GameObject ball9 = null;

	/// <summary>
	/// Set by any contact with a numbered ball since the last settle, and cleared when the table
	/// settles.
	/// </summary>
	private bool touched = false;

	/// <summary>
	/// Static, so every instance shares it; it arms the settle check in Update.
	/// </summary>
	[System.NonSerialized]
	public static bool stop = false;

	public AudioClip b2s;
	
	// Use this for initialization
	public virtual void Start () {
		// Reset here because a static value outlives a scene reload.
		stop = false;
		ball1 = GameObject.Find("ball_1");
		ball2 = GameObject.Find("ball_2");
		ball3 = GameObject.Find("ball_3");
		ball4 = GameObject.Find("ball_4");
		ball5 = GameObject.Find("ball_5");
		ball6 = GameObject.Find("ball_6");
		ball7 = GameObject.Find("ball_7");
		ball8 = GameObject.Find("ball_8");
		ball9 = GameObject.Find("ball_9");

		
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
		if(stop)
		{	
		// A body at 0.5 or faster defers the settle check to a later frame; a ball at 0.6 keeps
		// stop set.
		if(rigidbody.velocity.magnitude >= 0.5f)
				return;

		if(ball8 != null && ball8.rigidbody.velocity.magnitude >= 0.5f)
				return;

		if(ball1 != null && ball1.rigidbody.velocity.magnitude >= 0.5f)
				return;
		
		if(ball2 != null && ball2.rigidbody.velocity.magnitude >= 0.5f)
				return;
		
		if(ball3 != null && ball3.rigidbody.velocity.magnitude >= 0.5f)
				return;
		
		if(ball4 != null && ball4.rigidbody.velocity.magnitude >= 0.5f)
				return;
		
		if(ball5 != null && ball5.rigidbody.velocity.magnitude >= 0.5f)
				return;
		
		if(ball6 != null && ball6.rigidbody.velocity.magnitude >= 0.5f)
				return;
		
		if(ball7 != null && ball7.rigidbody.velocity.magnitude >= 0.5f)
				return;
		
		if(ball9 != null && ball9.rigidbody.velocity.magnitude >= 0.5f)
				return;
				
			// Clearing stop first means this block and resolve_shot run once per settle.
			stop = false;
			Controller.fs = true;
			// Zeroing removes the drift still allowed under the 0.5 threshold.
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			if(ball8 != null)
			{
				ball8.rigidbody.velocity = Vector3.zero;
				ball8.rigidbody.angularVelocity = Vector3.zero;
			}
			 
			if(ball1!=null)
			{
				ball1.rigidbody.velocity = Vector3.zero;
				ball1.rigidbody.angularVelocity = Vector3.zero;
			}
			
			if(ball2!=null)
			{
				ball2.rigidbody.velocity = Vector3.zero;
				ball2.rigidbody.angularVelocity = Vector3.zero;
			}
			 
			if(ball3!=null)
			{
				ball3.rigidbody.velocity = Vector3.zero;
				ball3.rigidbody.angularVelocity = Vector3.zero;
			}
			
			if(ball4!=null)
			{
				ball4.rigidbody.velocity = Vector3.zero;
				ball4.rigidbody.angularVelocity = Vector3.zero;
			}
			
			if(ball5!=null)
			{
				ball5.rigidbody.velocity = Vector3.zero;
				ball5.rigidbody.angularVelocity = Vector3.zero;
			}
			
			if(ball6!=null)
			{
				ball6.rigidbody.velocity = Vector3.zero;
				ball6.rigidbody.angularVelocity = Vector3.zero;
			}
			
			if(ball7!=null)
			{
				ball7.rigidbody.velocity = Vector3.zero;
				ball7.rigidbody.angularVelocity = Vector3.zero;
			}
			if(ball9!=null)
			{
				ball9.rigidbody.velocity = Vector3.zero;
				ball9.rigidbody.angularVelocity = Vector3.zero;
			}
			// A shot that touched no numbered ball counts as a foul in mode 0.
			if(!touched)
			{
				if(Global.mode == 0)
					Controller.foul = true;
				touched=false;
				print ("NOT TOUCHEDDDD");
			}			
			else
				touched=false;
			StartCoroutine(resolve_shot());	
				
			
		}
	}
	
	 public virtual IEnumerator resolve_shot()
	  {
	    yield return  new WaitForSeconds(1.5f);
		
		if(Controller.p1win || Controller.p2win)
		{	
			Controller.isGameOver = true;
			// A timeScale of 0 freezes physics and scaled-time waits until it is restored.
			Time.timeScale = 0;
		
		}
		else
		{
		    Controller.next = true;

			
		}
	  }
	  
	public  virtual void OnCollisionEnter(Collision collision)
	{
		 if(collision.gameObject.name == "ball_1" ||
		 collision.gameObject.name == "ball_2" ||
		 collision.gameObject.name == "ball_3" ||
		 collision.gameObject.name == "ball_4" ||
		 collision.gameObject.name == "ball_5" ||
		collision.gameObject.name == "ball_6" ||
		 collision.gameObject.name == "ball_7" ||
		 collision.gameObject.name == "ball_8" ||
		 collision.gameObject.name == "ball_9" )
			 {
			 // Because of the touched guard, only the first contact is judged, so ball_9 hit after
			 // another ball is no foul.
			 if(!touched && collision.gameObject.name == "ball_9" && !Controller.p9)
			 {
					if(Global.mode == 0)
				 		Controller.foul = true;
					print("WRONG BALL"); 
			 }
			 touched = true;
		 }
	}
	
	
	/// <summary>
	/// Unity runs this handler as a coroutine because it returns IEnumerator.
	/// </summary>
	public virtual IEnumerator OnTriggerEnter(Collider collision) {


		
		if(collision.gameObject.name == "Cue Stick")
		{
		   cue_stick = GameObject.Find("Cue Stick");
	  	
		 	// GetInt returns 0 for an unset key, so sound is on by default.
		 	if(PlayerPrefs.GetInt("sound") == 0)
				audio.PlayOneShot(b2s);  
	       // Each axis gets dir times power times the current player's level times 1.5; dir.x 0.5,
	       // power 10 and level 2 give an x force of 15.
	       if(Controller.player1)rigidbody.AddForce( Controller.dir.x * Controller.power*Controller.clevel1 * 1.5f ,0,Controller.dir.z  * Controller.power* Controller.clevel1 * 1.5f);
	       else
	   		   rigidbody.AddForce( Controller.dir.x * Controller.power*Controller.clevel2 * 1.5f ,0,Controller.dir.z  * Controller.power* Controller.clevel2 * 1.5f);
	       
		   cue_stick.rigidbody.velocity = Vector3.zero;
		   cue_stick.rigidbody.angularVelocity = Vector3.zero;
		   cue_stick.SetActive(false);
		   // Waiting lets the force take effect, so Update does not settle at once on a ball still
		   // at rest.
		   yield return new WaitForSeconds(0.5f);
		   
		   stop = true;  
		   
		}		
	}
	 public virtual void Main() {}
}
