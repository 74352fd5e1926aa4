// Ad service stand-in (not the ad plug-in): each call logs one line naming the ad; no network.
using UnityEngine;

public class AdmobMIRETRA : MonoBehaviour
{
	public static void _showBanner() { Debug.Log("Ad: banner shown"); }
	public static void _hideBanner() { Debug.Log("Ad: banner hidden"); }
}

public class AdmobMIRETRA_Interstitial : MonoBehaviour
{
	public static void _showInterstitial() { Debug.Log("Ad: interstitial shown"); }
}
