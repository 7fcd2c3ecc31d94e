/*
 * Switches this object's Animation between the applause and idle clips, driven by two static flags
 * polled every frame, so every instance of this script follows the same flags.
 */
using System;
using UnityEngine;

[Serializable]
public class portaudi : MonoBehaviour
{
	[NonSerialized]
	public static bool anim;

	[NonSerialized]
	public static bool animstop;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (anim)
		{
			animations();
		}
		if (animstop)
		{
			animstops();
		}
	}

	public virtual void animstops()
	{
		GetComponent<Animation>().Play("idle", PlayMode.StopAll);
		anim = false;
	}

	public virtual void animations()
	{
		// Each request clears the other's flag: this clears animstop, animstops clears anim, so
		// whichever was set last wins.
		animstop = false;
		GetComponent<Animation>().Play("applause", PlayMode.StopAll);
	}

	public virtual void Main()
	{
	}

	static portaudi()
	{
		anim = false;
		animstop = false;
	}
}
