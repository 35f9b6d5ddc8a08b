// Stand-in for the Google Play Games plug-in, a sign-in service that isn't rebuilt: Activate makes
// it Social's platform, sign-in is of a local player, scores are kept per leaderboard id, and the
// UIs print what they would show.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static PlayGamesPlatform Instance { get; private set; }
		bool signedIn;
		Dictionary<string, List<long>> scores = new Dictionary<string, List<long>> ();

		public static PlayGamesPlatform Activate ()
		{
			Instance = new PlayGamesPlatform ();
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return this; } }
		public bool IsAuthenticated () { return signedIn; }

		public void Authenticate (Action<bool> callback)
		{
			signedIn = true;
			Console.WriteLine ("Play Games: signed in as the local player");
			callback (true);
		}

		public void SignOut ()
		{
			signedIn = false;
			Console.WriteLine ("Play Games: signed out");
		}

		public void ReportScore (long score, string board, Action<bool> callback)
		{
			if (signedIn) {
				if (!scores.ContainsKey (board))
					scores [board] = new List<long> ();
				scores [board].Add (score);
				Console.WriteLine ("Play Games: score " + score + " reported to " + board);
			}
			callback (signedIn);
		}

		public void ShowLeaderboardUI ()
		{
			Console.WriteLine ("Play Games: leaderboards UI" + string.Concat (scores.Select (s => ", " + s.Key + ": " + string.Join (" ", s.Value))));
		}

		public void ShowLeaderboardUI (string board)
		{
			Console.WriteLine ("Play Games: leaderboard UI " + board + (scores.ContainsKey (board) ? ": " + string.Join (" ", scores [board]) : ""));
		}

		public void ShowAchievementsUI () { Console.WriteLine ("Play Games: achievements UI"); }
	}
}

namespace GooglePlayGames.BasicApi
{
	// The scripts name this namespace without using any of its types.
	static class Namespace { }
}
