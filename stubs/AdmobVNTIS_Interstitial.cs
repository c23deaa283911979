// Stand-in for the third-party AdMob interstitial plugin: no ad service, it only logs that an ad would show.
using UnityEngine;

public class AdmobVNTIS_Interstitial : MonoBehaviour {

	public void showInterstitial()
	{
		Debug.Log("interstitial ad would show");
	}
}
