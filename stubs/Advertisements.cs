// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that isn't rebuilt: ready once
// initialized, and a shown video prints a line and reports that it finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;
		public static bool isSupported { get { return true; } }
		public static bool allowPrecache;

		public static void Initialize (string appId, bool testMode) { initialized = true; }
		public static bool isReady () { return initialized; }

		public static void Show (string zoneId, ShowOptions options)
		{
			Console.WriteLine ("ads: video ad shown");
			if (options.resultCallback != null)
				options.resultCallback (ShowResult.Finished);
		}
	}
}
