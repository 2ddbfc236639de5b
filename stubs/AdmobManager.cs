// Stand-in for the AdMob ads manager: it logs each call and shows no ad.
using UnityEngine;

public class AdmobManager : MonoBehaviour
{
	public static AdmobManager instance;

	void Awake() { instance = this; }
	public void RequestInterstitial(bool showWhenLoaded) { Debug.Log("RequestInterstitial"); }
	public void ShowInterstitial() { Debug.Log("ShowInterstitial"); }
	public void DestroyBannerAd() { Debug.Log("DestroyBannerAd"); }
}
