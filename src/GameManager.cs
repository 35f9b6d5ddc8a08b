/*
 * Runs the game flow as a state machine driven by assignments to state. Each assignment first
 * hides every screen, resets shared UI, restores time scale and clears the menu zombies, then
 * enters the new state. The To... states start a CameraCrane move, and the crane's completion
 * events advance to Title, ModeSelect or CountDown. The CountDown coroutine leads to Playing, a
 * timer or the tenth kill leads to GameOver, and a 4 s Invoke leads to Result. Scores come from
 * elapsed time plus penalty and from the Rifle's Kill and MissHit events, and GameOver keeps a top
 * three per mode.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
	
	public UILabel info;

	public enum State
	{
		ToTitle,
		Title,
		ToModeSelect,
		ModeSelect,
		ToCountDown,
		CountDown,
		Playing,
		GameOver,
		Result
	}

	public enum GameMode
	{
		TimeAttack,
		KillCount,
		QuickShot
	}

	public GameMode gamemode;
	public GameObject TitleLabels;					//<タイトルを構成する全てのラベル
	public GameObject ModeSelectLabels;				//<ゲームモード選択画面を構成する全てのラベル
	public GameObject ResultWindow;
	public UILabel newRecordMessage;
	public GameObject SuspendDialog;
	
	public GameObject playUI;
	public UILabel countDownLabel;
	public UILabel timeLabel;
	public UILabel killLabel;
	public UILabel No1Label;
	public UILabel No2Label;
	public UILabel No3Label;
	public UILabel killMessage;
	public UILabel penaltyMessage;
	public UILabel remainingTimeMessage;
	public UILabel plusTimeMessage;
	public UILabel GameOverLabel;
	
	public Light selectionForLight;
	public Light scopeLight;
	
	public GameObject showSuspendDialogButton;
	public GameObject aim;
	public GameObject fire;
	/// <summary>
	/// Start assigns ToTitle through the setter right away, so this initial value is only what the
	/// first setter call sees.
	/// </summary>
	State _state = State.Title;

	public GameObject player;
	public Transform gameStart;
	public Transform ranking;
	public Transform TimeAttackPosition;
	public Transform KillCountPosition;
	public Transform QuickShotPosition;
	
	public UnityAdDisplay unityads;
	public AudioClip modeSelect;
	public AudioClip start;
	public AudioClip five;
	public AudioClip four;
	public AudioClip three;
	public AudioClip two;
	public AudioClip one;
	public AudioClip go;
	public AudioClip kill;
	public AudioClip gameover;
	public AudioClip highScore;
	public Interstitial interstitial;
	public Spawn spawn;
	
	public State state {
		get { return _state; }
		set {
			//必ず用意した全てのラベルの表示を切る
			TitleLabels.SetActive (false);
			ModeSelectLabels.SetActive (false);
			
			countDownLabel.gameObject.SetActive (false);
			playUI.SetActive (false);
			SuspendDialog.SetActive (false);
			ResultWindow.SetActive (false);

			remainingTimeMessage.gameObject.SetActive (false);
			penaltyMessage.gameObject.SetActive (false);
			killMessage.gameObject.SetActive (false);
			plusTimeMessage.gameObject.SetActive (false);
			GameOverLabel.gameObject.SetActive (false);
			
			showSuspendDialogButton.SetActive (true);
			aim.SetActive (true);
			fire.SetActive (true);
			
			// The pause dialog sets timeScale to 0, so resetting it here keeps any state change
			// from leaving the game frozen.
			yaw.enabled = false;
			pitch.enabled = false;
			scopeLight.enabled = false;
			Time.timeScale = 1f;
			selectionForLight.gameObject.SetActive (false);
			
			// This runs on every assignment, so the title and mode zombies from the previous
			// screen go away even when the same state is set again.
			ZombieListClear ();
			
			switch (value) {
			case State.ToTitle:
				spawn.StopSpawn ();
				// Stopping by name works because the coroutine was started by name in CountDown.
				// This keeps an interrupted countdown from later forcing Playing.
				StopCoroutine ("CountDown");
				cc.ToTitle ();
				PlaySound (start, 0.1f);
				interstitial.ShowBanner ();
				interstitial.RequestInterstitial ();
				break;
			case State.Title:
				// Sign-in is attempted only on the first entry to Title. Later attempts come only
				// from touching the ranking zombie.
				if (!firstSignIn) {
					gplb.SignIn ();
				}
				firstSignIn = true;
				spawn.StopSpawn ();
				TitleLabels.SetActive (true);
				TitleSelect ();
				selectionForLight.gameObject.SetActive (true);
				break;
			case State.ToModeSelect:
				spawn.StopSpawn ();
				cc.ToModeSelect ();
				selectionForLight.gameObject.SetActive (true);
				break;
			case State.ModeSelect:
				spawn.StopSpawn ();
				ModeSelectLabels.SetActive (true);
				ModeSelect ();
				selectionForLight.gameObject.SetActive (true);
				break;
			case State.ToCountDown:
				spawn.StopSpawn ();
				cc.ToPLayer ();
				selectionForLight.gameObject.SetActive (true);
				break;
			case State.CountDown:
				countDownLabel.gameObject.SetActive (true);
				StartCoroutine ("CountDown");
				spawn.StartSpawn ();
				scopeLight.enabled = true;
				break;
			case State.Playing:
				// playCount counts games started. Result uses it to space out interstitial ads.
				playCount++;
				// Penalty and kills reset here, so shots during the countdown don't count.
				penaltyTime = 0;
				killCount = 0;
				yaw.Initialize ();
				pitch.Initialize ();
				playUI.SetActive (true);
				// Elapsed time is measured from this moment, so the 3 s countdown is not counted.
				startTime = Time.time;
				scopeLight.enabled = true;
				killLabel.text = "0";
				switch (gamemode) {
				case GameMode.TimeAttack:
					killLabel.text = "0 / 10";
					break;
				case GameMode.KillCount:
					break;
				case GameMode.QuickShot:
					remainingTimeMessage.gameObject.SetActive (true);
					break;
				}
				break;
			case State.GameOver:
				playUI.SetActive (true);
				GameOverLabel.gameObject.SetActive (true);
				showSuspendDialogButton.SetActive (false);
				aim.SetActive (false);
				fire.SetActive (false);
				PlaySound (gameover, 0.5f);
				cc.AimToPlayer ();
				newRecordMessage.gameObject.SetActive (false);
				if (gamemode == GameMode.TimeAttack) {
					// Times are stored as integer hundredths: 12.345 s formats as "12.35" (the
					// invariant culture guarantees a '.' separator on any locale), and dropping
					// the dot gives 1235.
					int intTime = int.Parse (resultElapsedTime.ToString ("0.00", System.Globalization.CultureInfo.InvariantCulture).Replace (".", string.Empty));
					string key = "TimeAttack";
					// On the first game of a mode, all three slots are seeded with this score and
					// it is flagged as a record.
					if (!PlayerPrefs.HasKey (key)) {
						PlayerPrefsElite.SetIntArray (key, new int[] { intTime, intTime, intTime });
						newRecordMessage.gameObject.SetActive (true);
					}
					List<int> highScores = PlayerPrefsElite.GetIntArray (key).ToList ();
					// In TimeAttack lower is better, so the list stays ascending and a tie with
					// the best also counts. Stored [1200,1300,1400] plus 1250 sorts to
					// [1200,1250,1300,1400], and RemoveAt(3) drops the slowest.
					if (highScores [0] >= intTime) {
						newRecordMessage.gameObject.SetActive (true);
					}
					highScores.Add (intTime);
					highScores.Sort ();
					highScores.RemoveAt (3);
					No1Label.text = highScores [0].ToString ();
					No2Label.text = highScores [1].ToString ();
					No3Label.text = highScores [2].ToString ();
					//0.00に変換するため
					No1Label.text = No1Label.text.Insert (No1Label.text.Length - 2, ".");
					No2Label.text = No2Label.text.Insert (No2Label.text.Length - 2, ".");
					No3Label.text = No3Label.text.Insert (No3Label.text.Length - 2, ".");
					//配列へ変換
					PlayerPrefsElite.SetIntArray (key, highScores.ToArray ());
					
					// GPG　処理
					gplb.SetScore (key, intTime);

				} else if (gamemode == GameMode.KillCount) {
					string key = "KillCount";
					if (!PlayerPrefs.HasKey (key)) {
						PlayerPrefsElite.SetIntArray (key, new int[] { killCount, killCount, killCount });
						newRecordMessage.gameObject.SetActive (true);
					}
					List<int> highScores = PlayerPrefsElite.GetIntArray (key).ToList ();
					// Kills are ranked higher-is-better, and a record needs strictly more than the
					// best. Stored [9,7,5] plus 8 sorts to [5,7,8,9], drops 5, then reverses to
					// [9,8,7], so index 0 stays the best on the next read.
					if (highScores [0] < killCount) {
						newRecordMessage.gameObject.SetActive (true);
					}
					highScores.Add (killCount);
					highScores.Sort ();
					highScores.RemoveAt (0);
					highScores.Reverse ();
					No1Label.text = highScores [0].ToString ();
					No2Label.text = highScores [1].ToString ();
					No3Label.text = highScores [2].ToString ();
					PlayerPrefsElite.SetIntArray (key, highScores.ToArray ());

					// GPG　処理
					gplb.SetScore (key, killCount);

				} else if (gamemode == GameMode.QuickShot) {
					// QuickShot ranks by kills exactly like KillCount, under its own key.
					string key = "QuickShot";
					if (!PlayerPrefs.HasKey (key)) {
						PlayerPrefsElite.SetIntArray (key, new int[] { killCount, killCount, killCount });
						newRecordMessage.gameObject.SetActive (true);
					}
					List<int> highScores = PlayerPrefsElite.GetIntArray (key).ToList ();
					if (highScores [0] < killCount) {
						newRecordMessage.gameObject.SetActive (true);
					}
					highScores.Add (killCount);
					highScores.Sort ();
					highScores.RemoveAt (0);
					highScores.Reverse ();
					No1Label.text = highScores [0].ToString ();
					No2Label.text = highScores [1].ToString ();
					No3Label.text = highScores [2].ToString ();
					PlayerPrefsElite.SetIntArray (key, highScores.ToArray ());

					// GPG　処理
					gplb.SetScore (key, killCount);
				}
				
				// The game-over screen stays up for 4 s of scaled time before Result.
				Invoke ("ToResult", 4);
				break;
			case State.Result:
				playUI.SetActive (true);
				showSuspendDialogButton.SetActive (false);
				aim.SetActive (false);
				fire.SetActive (false);
				ResultWindow.SetActive (true);
				spawn.StopSpawn ();
				// Result comes 4 s after GameOver; the time shown is the one at GameOver.
				timeLabel.text = (resultElapsedTime - 4).ToString ("0.00");
				if (newRecordMessage.gameObject.activeSelf) {
					PlaySound (highScore, 0.1f);
				}
				
				// The fifth game raises playCount to 5, which resets it to 0 and shows an ad. An
				// ad also shows whenever the interstitial reports a ShowCount of 0.
				if (playCount > 4) {
					playCount = 0;
				}
				// Unity's object truth test is false for a missing or destroyed component.
				if (interstitial) {
					if (playCount == 0 || interstitial.ShowCount == 0) {
						interstitial.displayInterstitial ();
					}
				}
				break;
			}
			// _state is written only after the switch, so code inside the cases that reads state
			// still sees the previous state.
			_state = value;
		}
	}
	
	/// <summary>
	/// penaltyTime rises by 1 per miss and falls by 1 per QuickShot kill. For example, 20 s of play
	/// with 2 misses gives 22.
	/// </summary>
	float resultElapsedTime {
		get {
			return Time.time - startTime + penaltyTime;
		}
	}
	
	/// <summary>
	/// KillCount allows 30 s and QuickShot 10 s. TimeAttack has no limit and returns 0. In
	/// QuickShot, 6 s of play with 3 kills makes elapsed 3, leaving 7.
	/// </summary>
	float remainingTime {
		get {
			float r = 0;
			switch (gamemode) {
			case GameMode.KillCount:
				r = 30 - resultElapsedTime;
				break;
			case GameMode.QuickShot:
				r = 10 - resultElapsedTime;
				break;
			}
			if (r < 0) {
				r = 0;
			}
			return r;
		}
	}
	
	/// <summary>
	/// The Rifle and crane events are subscribed before the first state change, so the crane's
	/// completion of the opening ToTitle move reaches ToTitleComplete.
	/// </summary>
	void Start ()
	{
		SensorHelper.ActivateRotation ();
		yaw = player.GetComponentInChildren<Yaw> ();
		pitch = player.GetComponentInChildren<Pitch> ();
		
		Rifle rifle = player.GetComponentInChildren<Rifle> ();
		rifle.Kill += Kill;
		rifle.MissHit += MissHit;
		
		cc.toTitleComplete += ToTitleComplete;
		cc.toModeSelectComplete += ToModeSelectComplete;
		cc.toPlayerComplete += ToPlayerComplete;
		
		state = State.ToTitle;
	}
	
	void Update ()
	{

		switch (state) {
		case State.Title:
			// In Title, a zombie's tag set by TitleSelect decides the action. The select sound
			// plays for any touched zombie.
			Zombie z = TouchZombie ();
			if (z) {
				switch (z.tag) {
				case "GameStart":
					state = State.ToModeSelect;
					z.FlyBack ();
					break;
				case "Ranking":
					// Each touch of the ranking zombie either shows the leaderboard or retries
					// sign-in, and it also requests a video ad.
					if (gplb.IsSignIn) {
						gplb.ShowLeaderBoard ();
					} else {
						gplb.SignIn ();
					}
					unityads.ShowVideoAds ();
					z.Hit ();
					break;
				}
				NGUITools.PlaySound (modeSelect);
			}
			break;
		case State.ModeSelect:
			// Touching any menu zombie starts the countdown. An unmatched tag leaves gamemode at
			// its previous value.
			z = TouchZombie ();
			if (z) {
				switch (z.tag) {
				case "TimeAttack":
					gamemode = GameMode.TimeAttack;
					break;
				case "KillCount":
					gamemode = GameMode.KillCount;
					break;
				case "QuickShot":
					gamemode = GameMode.QuickShot;
					break;
				}
				z.FlyBack ();
				NGUITools.PlaySound (modeSelect);
				ToCountDown ();
			}
			break;
		case State.Playing:
			switch (gamemode) {
			case GameMode.TimeAttack:
				timeLabel.text = resultElapsedTime.ToString ("0.00");
				break;
			case GameMode.KillCount:
				timeLabel.text = remainingTime.ToString ("0.00");
				TweenColor tc = remainingTimeMessage.GetComponent<TweenColor> ();
				// The colour tween tracks the fraction of time left: 15 s of 30 gives 0.5.
				tc.tweenFactor = Mathf.Clamp (remainingTime / 30f, 0f, 1f);
				// sec truncates, so each voice clip starts once as its whole second begins;
				// comparing clips keeps it from restarting every frame. With 4.x s left it plays
				// five, down to one at 0.x s.
				int sec = (int)remainingTime;
				if (sec == 4 && countDown.clip != five) {
					countDown.clip = five;
					countDown.Play ();
				}
				if (sec == 3 && countDown.clip != four) {
					countDown.clip = four;
					countDown.Play ();
				}
				if (sec == 2 && countDown.clip != three) {
					countDown.clip = three;
					countDown.Play ();
				}
				if (sec == 1 && countDown.clip != two) {
					countDown.clip = two;
					countDown.Play ();
				}
				if (sec == 0 && countDown.clip != one) {
					countDown.clip = one;
					countDown.Play ();
				}
				if (remainingTime <= 0) {
					state = State.GameOver;
				}
				break;
			case GameMode.QuickShot:
				timeLabel.text = remainingTime.ToString ("0.00");
				remainingTimeMessage.text = timeLabel.text;
				tc = remainingTimeMessage.GetComponent<TweenColor> ();
				tc.tweenFactor = Mathf.Clamp (remainingTime / 10f, 0f, 1f);
				if (remainingTime <= 0) {
					state = State.GameOver;
				}
				break;
			}
			break;
		case State.GameOver:
			break;
		}
		
		// Escape, which Unity also reports for the Android back button, quits from any state.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit ();
		}
	}
	
	List<GameObject> zombieList = new List<GameObject> ();
	void ZombieListClear ()
	{
		// The 2 s delay keeps the touched zombie alive while FlyBack runs, because Update calls it
		// just after the state change has queued this destroy.
		zombieList.ForEach ((GameObject z) => Destroy (z, 2));
		zombieList.Clear ();
	}
	
	public void TitleSelect ()
	{
		// Each menu zombie is a copy of a random spawn prefab placed on an anchor. Its tag is what
		// Update switches on.
		GameObject gs = (GameObject)GameObject.Instantiate (spawn.GetRandomZombie ().gameObject, gameStart.position, gameStart.rotation);
		gs.tag = "GameStart";
		gs.GetComponent<Zombie> ().isIdle = true;
		GameObject ra = (GameObject)GameObject.Instantiate (spawn.GetRandomZombie ().gameObject, ranking.position, ranking.rotation);
		ra.tag = "Ranking";
		ra.GetComponent<Zombie> ().isIdle = true;
		
		zombieList.Add (gs);
		zombieList.Add (ra);
	}
	
	public void ModeSelect ()
	{
		GameObject ta = (GameObject)GameObject.Instantiate (spawn.GetRandomZombie ().gameObject, TimeAttackPosition.position, TimeAttackPosition.rotation);
		ta.tag = "TimeAttack";
		ta.GetComponent<Zombie> ().isIdle = true;
		
		GameObject kc = (GameObject)GameObject.Instantiate (spawn.GetRandomZombie ().gameObject, KillCountPosition.position, KillCountPosition.rotation);
		kc.tag = "KillCount";
		kc.GetComponent<Zombie> ().isIdle = true;
		
		GameObject qs = (GameObject)GameObject.Instantiate (spawn.GetRandomZombie ().gameObject, QuickShotPosition.position, QuickShotPosition.rotation);
		qs.tag = "QuickShot";
		qs.GetComponent<Zombie> ().isIdle = true;
		
		zombieList.Add (ta);
		zombieList.Add (kc);
		zombieList.Add (qs);
	}
	
	/// <summary>
	/// The countdown runs 3 s of scaled time while Spawn is already producing zombies, then enters
	/// Playing.
	/// </summary>
	IEnumerator CountDown ()
	{
		TweenAlpha ta = countDownLabel.GetComponent<TweenAlpha> ();
		ta.ResetToBeginning ();
		countDownLabel.text = "3";
		ta.PlayForward ();
		PlaySound (three, 0);
		yield return new WaitForSeconds (1);
		ta.ResetToBeginning ();
		countDownLabel.text = "2";
		ta.PlayForward ();
		PlaySound (two, 0);
		yield return new WaitForSeconds (1);
		ta.ResetToBeginning ();
		countDownLabel.text = "1";
		ta.PlayForward ();
		PlaySound (one, 0);
		yield return new WaitForSeconds (1);
		countDownLabel.alpha = 0;
		
		PlaySound (go, 0);
		
		state = State.Playing;
	}
	
	/// <summary>
	/// Only touches that began this frame count. The first one whose ray hits any collider within
	/// 100 units ends the search, and the result is null if that collider's root has no Zombie.
	/// </summary>
	Zombie TouchZombie ()
	{
		Zombie target = null;
		foreach (Touch t in Input.touches) {
			if (t.phase == TouchPhase.Began) {
				Ray ray = Camera.main.ScreenPointToRay (t.position);
				RaycastHit rHit = new RaycastHit ();
				if (Physics.Raycast (ray, out rHit, 100)) {
					target = rHit.transform.root.GetComponent<Zombie> ();
					break;
				}
			}
		}
		return target;
	}
	
	void PlaySound (AudioClip clip, float delay)
	{
		// The delay uses scaled time, so queued sounds stall while the game is paused.
		StartCoroutine (DelaySound (clip, delay));
	}
	
	IEnumerator DelaySound (AudioClip clip, float delay)
	{
		yield return new WaitForSeconds (delay);
		NGUITools.PlaySound (clip);
	}
	
	//ポーズメニュー用
	public void ShowSuspendDialog ()
	{
		// Time.time also stops at a time scale of 0, so a pause adds nothing to the elapsed game
		// time.
		Time.timeScale = 0f;
		SuspendDialog.SetActive (true);
		playUI.SetActive (false);
	}

	public void CloseSuspendDialog ()
	{
		Time.timeScale = 1f;
		SuspendDialog.SetActive (false);
		playUI.SetActive (true);
	}
	
	int killCount;

	Yaw yaw;

	Pitch pitch;

	public CameraCrane cc;

	public AudioSource countDown;

	float startTime;
	float penaltyTime;

	/// <summary>
	/// Rifle.Kill calls this in any state. Kills made during the countdown are wiped when Playing
	/// starts.
	/// </summary>
	public void Kill ()
	{
		killCount++;
		PlaySound (kill, 0.2f);
		killMessage.gameObject.SetActive (true);
		killMessage.text = "Kill+" + killCount;
		TweenAlpha ta = killMessage.GetComponent<TweenAlpha> ();
		ta.ResetToBeginning ();
		ta.PlayForward ();
		TweenPosition tp = killMessage.GetComponent<TweenPosition> ();
		tp.ResetToBeginning ();
		tp.PlayForward ();
		
		killLabel.text = killCount.ToString ();
		switch (gamemode) {
		case GameMode.TimeAttack:
			killLabel.text = killCount + " / 10";
			// TimeAttack ends on the tenth kill, and its score is the time this took.
			if (killCount >= 10) {
				state = State.GameOver;
			}
			break;
		case GameMode.QuickShot:
			plusTimeMessage.gameObject.SetActive (true);
			ta = plusTimeMessage.GetComponent<TweenAlpha> ();
			ta.ResetToBeginning ();
			ta.PlayForward ();
			tp = plusTimeMessage.GetComponent<TweenPosition> ();
			tp.ResetToBeginning ();
			tp.PlayForward ();
			plusTimeMessage.text = "time+1";
			// Each QuickShot kill lowers elapsed time by 1, which gives one more second before the
			// 10 s runs out.
			penaltyTime -= 1;
			break;
		}
	}

	public void MissHit ()
	{
		penaltyMessage.gameObject.SetActive (true);
		switch (gamemode) {
		case GameMode.TimeAttack:
			penaltyMessage.text = "time+1";
			// Every mode adds 1 s per miss. In TimeAttack this slows the score, and in the timed
			// modes it cuts the time left, which the differing labels reflect.
			penaltyTime += 1;
			break;
		case GameMode.KillCount:
			penaltyMessage.text = "time-1";
			penaltyTime += 1;
			break;
		case GameMode.QuickShot:
			penaltyMessage.text = "time-1";
			penaltyTime += 1;
			break;
		}
		TweenAlpha ta = penaltyMessage.GetComponent<TweenAlpha> ();
		ta.ResetToBeginning ();
		ta.PlayForward ();
		TweenPosition tp = penaltyMessage.GetComponent<TweenPosition> ();
		tp.ResetToBeginning ();
		tp.PlayForward ();
	}

	public void GameStart ()
	{
		// This goes straight to CountDown without the crane move that ToCountDown starts.
		state = State.CountDown;
	}

	public void ToTitle ()
	{
		state = State.ToTitle;
	}

	/// <summary>
	/// These three handlers run when CameraCrane raises its completion events.
	/// </summary>
	void ToTitleComplete ()
	{
		state = State.Title;
	}

	public void ToModeSelect ()
	{
		state = State.ToModeSelect;
	}

	void ToModeSelectComplete ()
	{
		state = State.ModeSelect;
	}
	
	public void ToCountDown ()
	{
		state = State.ToCountDown;
	}
	
	void ToPlayerComplete ()
	{
		state = State.CountDown;
	}
	
	void ToResult ()
	{
		// This is called by name through Invoke, 4 s after GameOver.
		state = State.Result;
	}

	#region GooglePlayServices

	public GooglePlayLeaderBoard gplb;

	bool firstSignIn;
	int playCount;

	#endregion
}
