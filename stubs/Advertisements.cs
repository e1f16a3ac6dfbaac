// Stand-in for Unity Ads (rewarded video): ready once initialised; showing an ad ends it at once, watched to the end
// unless a test's own call (showResult) makes it end skipped or failed.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;
		internal static ShowResult showResult = ShowResult.Finished;

		public static bool isSupported
		{
			get { return true; }
		}

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
			Debug.Log("Unity Ads: initialised " + gameId);
		}

		public static bool IsReady()
		{
			return initialized;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			Debug.Log("Unity Ads: video shown");
			// The callback runs before Show returns and null options throw; Unity Ads takes null
			// options and calls back once the ad closes.
			options.resultCallback(showResult);
		}
	}
}
