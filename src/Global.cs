/*
 * Process-wide static state (mode, p1, p2 and two names) that other scripts read, such as ball's
 * foul checks.
 */
using UnityEngine;

[System.Serializable]
public class Global : MonoBehaviour {

	[System.NonSerialized]
	public static int mode = 0;

	[System.NonSerialized]
	public static int p1 = 0;
	[System.NonSerialized]
	public static int p2 = 0;

	[System.NonSerialized]
	public static string name1;
	[System.NonSerialized]
	public static string name2;

	public virtual void Main() {}
}
