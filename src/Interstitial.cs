using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The object survives scene loads, so an ad loaded once can be shown in a later scene.
/// </summary>
public class Interstitial : MonoBehaviour {

	public InterstitialAd interstitial;

	// インタースティシャルを要求
	void Awake()
	{
		DontDestroyOnLoad (gameObject);
		RequestInterstitial();
	}

	// Get the Unit ID for the current platform.
	public string androidTestID;
	public string interstitialID;
	public string bannerID;

	public int ShowCount;

	// インタースティシャルを生成して読み込みます
	public void RequestInterstitial()
	{
		// 初期化
		interstitial = new InterstitialAd(interstitialID);

		// 広告ロード
		AdRequest request = new AdRequest.Builder().Build ();

		// Load the interstitial with the request.
		interstitial.LoadAd(request);
	}

	public BannerView bannerView;

	// バナーを生成して表示します
	public void ShowBanner()
	{
		bannerView = new BannerView(bannerID, AdSize.Banner, AdPosition.Bottom);

		// 広告ロード
		AdRequest request = new AdRequest.Builder().Build ();

		bannerView.LoadAd(request);
		bannerView.Show();
	}

	// インタースティシャルを表示します
	public void displayInterstitial()
	{
		// Nothing is shown or counted until the ad has finished loading.
		if (interstitial.IsLoaded())
		{
			ShowCount++;
			interstitial.Show();
		}
		else
		{
			// 表示準備が出来ていなかったときの処理
			Debug.Log("Interstitial is not ready yet.");
		}
	}
}
