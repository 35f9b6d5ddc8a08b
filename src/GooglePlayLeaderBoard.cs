/*
 * Wraps Google Play Games leaderboards and achievements for the game. Awake activates the Play
 * Games platform first, so the later Social calls for sign-in, score reporting and the generic UIs
 * go through it. Leaderboard and achievement IDs are paired with readable names in two inspector
 * lists, and callers pass only names, which are looked up by exact match.
 */
using UnityEngine;
using GooglePlayGames;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using System;

public class GooglePlayLeaderBoard : MonoBehaviour {

	[Serializable]
	public class NameID{
		/// <summary>
		/// Readable key that callers and the current-name fields match against, case-sensitively.
		/// </summary>
		public string name;
		public string id;
	}

	public List<NameID> leaderBoardList;
	public List<NameID> achievementList;

	public string currentLeaderBoard;
	public string currentachievement;

	void Awake(){
		StartUp ();
	}

	public void StartUp(){
		PlayGamesPlatform.Activate ();
	}

	public bool IsSignIn{ get{ return PlayGamesPlatform.Instance.IsAuthenticated(); } }

	//ランキングをcurrentで表示する
	public void ShowCurrentLeaderBoard(){
		// Find returns the first entry whose name matches, or null when none does, which the guard
		// below handles.
		var nameID = leaderBoardList.Find (n => n.name == currentLeaderBoard);

		if (nameID == null) {
			Debug.LogError ("currentNameと一致しません");
			return;
		}

		// Opens the UI for that one board rather than the list of all boards.
		PlayGamesPlatform.Instance.ShowLeaderboardUI (nameID.id);

	}

	public void ShowCurrentAchievement(){
		var nameID = achievementList.Find (n => n.name == currentachievement);

		if (nameID == null) {
			Debug.LogError ("currentNameと一致しません");
			return;
		}

		PlayGamesPlatform.Instance.ShowAchievementsUI ();
	}

	//サインイン
	public void SignIn(){
		Social.localUser.Authenticate((bool success) => {
			if (success) {
			}
			});
	}
	//サインアウト
	public void SignOut(){
		PlayGamesPlatform.Instance.SignOut ();
	}
	//ランキング表示
	public void ShowLeaderBoard(){
		Social.ShowLeaderboardUI ();
	}
	//履歴表示
	public void ShowAchievement(){
		Social.ShowAchievementsUI ();
	}
	//スコアセット
	public void SetScore(string leaderBoardName, long score){
		// Converts the readable name into the platform ID before reporting, so callers never
		// handle raw IDs.
		string id = GetLeaderBoardID (leaderBoardName);
		Social.ReportScore (score, id, (bool success) => {
			// 成功したら success は true 
		});
	}

	public string GetLeaderBoardID(string name){
		// Only the first entry with this name counts if names repeat.
		var nameID = leaderBoardList.Find (n => n.name == name);
		return nameID.id;
	}
}
