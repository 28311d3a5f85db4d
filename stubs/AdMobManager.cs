// Stand-in for the ad service's manager (AdMobManager): not the ad plugin. No ad network is reached
// and no reward is granted; it only keeps the state that the host shows.
using UnityEngine;

public class AdMobManager : MonoBehaviour {
	public static AdMobManager instance;
	public bool bannerShown;
	public int interstitialsRequested;
	public int interstitialsShown;

	void Awake() {
		instance = this;
	}

	public void hideBannerAd() {
		bannerShown = false;
	}

	public void showBannerAd() {
		bannerShown = true;
	}

	public void requestInterstitial() {
		interstitialsRequested++;
	}

	public void showInterstitial() {
		interstitialsShown++;
	}
}
