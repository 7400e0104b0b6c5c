/*
 * Starts an ad SDK in Awake with per-platform app ids and, from Start, shows fullscreen ads at
 * random intervals that move later each time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RevMobAdManager : MonoBehaviour
{
	private static Dictionary<string,string> REVMOB_APP_IDS = new Dictionary<string, string> () {
		{ "Android", "YOUR_REVMOB_ANDROID_APP_ID" },		// Android App Key
		{ "IOS", "YOUR_REVMOB_IOS_APP_ID" }			// IOS App Key
	};

	private RevMob revMob;	
	private static RevMobBanner banner;
	private static RevMobFullscreen fullScreen;

	public static RevMobAdManager revs;

	/// <summary>
	/// Looks up the scene object on first use; if none exists it logs and returns null.
	/// </summary>
	public static RevMobAdManager Instance ()
	{
		if (!revs) {
			revs = FindObjectOfType (typeof(RevMobAdManager)) as RevMobAdManager;
			if (!revs) {
				Debug.Log ("There should be one active RevMobAdManager object");
			}
		}
		return revs;
	}

	public void Awake ()
	{		
		revMob = RevMob.Start (REVMOB_APP_IDS, "RevMobAdManager");
	}

	// Use this for initialization
	void Start ()
	{
		StartCoroutine (ShowAdRandomly ());
	}

	/// <summary>
	/// Int Random.Range excludes the upper bound, so the first wait is 120 to 299 seconds, the next
	/// 220 to 399, and so on.
	/// </summary>
	IEnumerator ShowAdRandomly ()
	{		
		int s = 120;
		int e = 300;
		while (true) {			
			int wait = Random.Range (s, e);
			yield return new WaitForSeconds (wait);
			ShowFullScreenAd ();
			s += 100;
			e += 100;
			Debug.Log ("Ad Shown after wait of=" + wait);
		}
	}

	public void ShowFullScreenAd ()
	{
		Debug.Log ("Show Ad called now");
		// Skips showing when the SDK start returned null.
		if (revMob != null) {					
			revMob.ShowFullscreen ();				
		}
	}
}
