// Stand-in of the sharing plug-in (SocialNetworks): shares nothing and uses no network; it prints the share.
using UnityEngine;

public static class SocialNetworks
{
	public static void ShareURL(string title, string url) => Debug.Log("share: " + title + " " + url);
}
