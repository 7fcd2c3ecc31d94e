// Stand-in of the ad plug-in (AdsManager): shows no ads and uses no network; it prints what would be shown.
using UnityEngine;

public class AdsManager
{
	static AdsManager shared;

	public static AdsManager SharedObject() => shared ??= new AdsManager();

	public void ShowHeyzapInterstitial() => Debug.Log("ad: Heyzap interstitial");

	public void ShowBanner() => Debug.Log("ad: banner");

	public void ShowAdmobInterstitial() => Debug.Log("ad: AdMob interstitial");
}
