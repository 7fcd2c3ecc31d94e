/*
 * Handles a trigger volume that removes balls entering it and reports each event through static
 * fields on Controller. Objects are matched by name: ball_1 to ball_9, or an instance cloned from
 * a prefab named manna. Each match is destroyed, counted in Controller.adc and sets portaudi.anim;
 * any other collider clears portaudi.anim.
 */
using System;
using UnityEngine;

[Serializable]
public class packat : MonoBehaviour
{
	public AudioClip poot;

	public virtual void OnTriggerEnter(Collider collision)
	{
		if (collision.gameObject.name == "ball_1" || collision.gameObject.name == "ball_2" || collision.gameObject.name == "ball_3" || collision.gameObject.name == "ball_4" || collision.gameObject.name == "ball_5" || collision.gameObject.name == "ball_6" || collision.gameObject.name == "ball_7" || collision.gameObject.name == "ball_8" || collision.gameObject.name == "ball_9" || collision.gameObject.name == "manna(Clone)")
		{
			// Object.Destroy takes effect at the end of the frame, so reading the name in the
			// checks below still works.
			UnityEngine.Object.Destroy(collision.gameObject);
			portaudi.anim = true;
			Controller.adc++;
			if (PlayerPrefs.GetInt("sound") == 0)
			{
				audio.PlayOneShot(poot);
			}
			if (collision.gameObject.name == "manna(Clone)")
			{
				Controller.foul = true;
				Controller.mana = true;
				// In mode 0 with Controller.p9 set, the manna object dropping makes the player
				// whose turn it is lose; Controller.player1 picks which player that is.
				if (Global.mode == 0 && Controller.p9)
				{
					if (Controller.player1)
					{
						Controller.p1win = false;
						Controller.p2win = true;
					}
					else
					{
						Controller.p1win = true;
						Controller.p2win = false;
					}
				}
			}
			else if (collision.gameObject.name == "ball_9")
			{
				// In mode 0 the ball_9 result flips on Controller.p9: when it is false the current
				// player loses, and when it is true the current player wins.
				if (Global.mode == 0)
				{
					if (!Controller.p9)
					{
						if (Controller.player1)
						{
							Controller.p1win = false;
							Controller.p2win = true;
						}
						else
						{
							Controller.p1win = true;
							Controller.p2win = false;
						}
					}
					else if (Controller.player1)
					{
						Controller.p1win = true;
						Controller.p2win = false;
					}
					else
					{
						Controller.p1win = false;
						Controller.p2win = true;
					}
				}
			}
			else if (collision.gameObject.name == "ball_1" || collision.gameObject.name == "ball_2" || collision.gameObject.name == "ball_3" || collision.gameObject.name == "ball_4" || collision.gameObject.name == "ball_5" || collision.gameObject.name == "ball_6" || collision.gameObject.name == "ball_7" || collision.gameObject.name == "ball_8")
			{
				// Any of balls 1 to 8 only sets Controller.again and does not touch the win flags.
				Controller.again = true;
			}
		}
		else
		{
			portaudi.anim = false;
		}
	}
}
