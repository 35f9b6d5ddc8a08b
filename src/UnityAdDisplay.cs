/*
 * Initializes Unity Ads when the platform supports them. The video is shown only when an ad is
 * ready, and view is set true only when it is watched to the end.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdDisplay : MonoBehaviour {

	public bool view;

	public string appID = "YOUR_UNITY_ADS_GAME_ID";

	void Awake() {
		//unity側の広告機能が使用可能の場合
		if (Advertisement.isSupported) {
			//広告が使用可能な状態になった場合に使用できる
			Advertisement.allowPrecache = true;
			
			//IDと連携させる
			Advertisement.Initialize(appID,false);
		}
	}

	//動画を再生する
	public void ShowVideoAds(){
		//unity側が動画再生可能の場合
		if (Advertisement.isReady()) {
			ShowOptions options = new ShowOptions ();
			options.pause = true;
			options.resultCallback = result =>
			{
				// Skipped or failed views leave view unchanged.
				if(result == ShowResult.Finished){
					view = true;
				}
			};

			//第１引数は種類　第２引数はオプション
			Advertisement.Show(null,options);
		}
	}

}
