/*
 * Keeps this rigidbody's height between 10 and 20.3 each physics step and reacts to contacts by
 * the other object's name. Pocket parts damp horizontal speed; other contacts play one of two
 * clips while the "sound" preference is 0.
 */
using System;
using UnityEngine;

[Serializable]
public class restrict : MonoBehaviour
{
	public AudioClip b2b;

	public AudioClip side;

	private bool b2b_muted;

	public virtual void FixedUpdate()
	{
		Vector3 position = transform.position;
		// Only y is clamped; x and z pass through, e.g. y of 25 becomes 20.3.
		position.y = Mathf.Clamp(position.y, 10f, 20.3f);
		transform.position = position;
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.name == "pocket" || collision.gameObject.name == "Leather" || collision.gameObject.name == "Pocket Net")
		{
			Vector3 velocity = GetComponent<Rigidbody>().velocity;
			// Dividing x and z by 5 leaves vertical speed intact, e.g. velocity (10, -2, 5)
			// becomes (2, -2, 1).
			velocity.x /= 5f;
			velocity.z /= 5f;
			GetComponent<Rigidbody>().velocity = velocity;
		}
		else if (collision.gameObject.name == "b6" && PlayerPrefs.GetInt("sound") == 0)
		{
			// Unlike the ball clip this has no mute window, so each contact with b6 plays it.
			GetComponent<AudioSource>().PlayOneShot(side);
		}
		else if ((collision.gameObject.name == "ball_1" || collision.gameObject.name == "ball_2" || collision.gameObject.name == "ball_3" || collision.gameObject.name == "ball_4" || collision.gameObject.name == "ball_5" || collision.gameObject.name == "ball_6" || collision.gameObject.name == "ball_7" || collision.gameObject.name == "ball_8" || collision.gameObject.name == "ball_9" || collision.gameObject.name == "ball_10" || collision.gameObject.name == "ball_11" || collision.gameObject.name == "ball_12" || collision.gameObject.name == "ball_13" || collision.gameObject.name == "ball_14" || collision.gameObject.name == "ball_15" || collision.gameObject.name == "manna(Clone)") && PlayerPrefs.GetInt("sound") == 0 && !Controller.mset && !b2b_muted)
		{
			// b2b_muted blocks further ball-contact sounds until unmute_b2b clears it one second
			// later, so a burst of collisions plays the clip once.
			b2b_muted = true;
			GetComponent<AudioSource>().PlayOneShot(b2b);
			Invoke("unmute_b2b", 1f);
		}
	}

	/// <summary>
	/// Called by name through Invoke, so renaming it silently stops the unmute.
	/// </summary>
	private void unmute_b2b()
	{
		b2b_muted = false;
	}

	public virtual void Main()
	{
	}
}
