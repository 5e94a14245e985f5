// Stand-in for Unity Ads: a video that plays to the end when it is ready, and fails when it is
// not. It reports after the call that showed it.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		// Ready by default; a test sets it false to make the video not ready.
		public static bool ready = true;

		public static bool IsReady(string placementId) => ready;

		public static void Show(string placementId, ShowOptions showOptions)
		{
			ShowResult result = ready ? ShowResult.Finished : ShowResult.Failed;
			Console.WriteLine("[video ad] " + placementId + " shown");
			Engine.Answer(() =>
			{
				Console.WriteLine("[video ad] " + placementId + " " + result);
				showOptions.resultCallback?.Invoke(result);
			});
		}
	}
}
