// Stands in for Unity Ads: ready once initialised; Show answers TestResult (Finished unless a test sets another).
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
		/// <summary>For tests only: the result the next ads report.</summary>
		public static ShowResult TestResult = ShowResult.Finished;

		static bool initialized_;

		public static bool isSupported { get { return true; } }
		public static bool allowPrecache { get; set; }

		public static void Initialize(string appId, bool testMode)
		{
			initialized_ = true;
			Debug.Log("UnityAds: initialize " + appId);
		}

		public static bool isReady() { return initialized_; }

		public static void Show(string zoneId, ShowOptions options)
		{
			Debug.Log("UnityAds: show ad -> " + TestResult);
			if (options != null && options.resultCallback != null)
				options.resultCallback(TestResult);
		}
	}
}
