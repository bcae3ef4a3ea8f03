// Stand-in for the ad service (UnityEngine.Advertisements): no ad is ever watched, so Show calls
// back with ShowResult.Failed; only a test's own call may set showAnswer.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static ShowResult showAnswer = ShowResult.Failed;

		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode)
		{
			isInitialized = true;
		}

		/// <summary>
		/// A null zone is the default one. Nothing is shown; the callback gets the answer at once.
		/// </summary>
		public static void Show(string zone, ShowOptions options)
		{
			if(options != null && options.resultCallback != null)
			{
				options.resultCallback(showAnswer);
			}
		}
	}
}
