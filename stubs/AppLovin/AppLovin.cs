// Stand-in for the AppLovin plug-in: an interstitial that, once hidden, tells the listener object
// so through SendMessage, after the call that showed it.
using System;
using UnityEngine;

public static class AppLovin
{
	static string listener;

	public static void InitializeSdk()
	{
	}

	public static void PreloadInterstitial()
	{
	}

	public static void SetUnityAdListener(string gameObjectName)
	{
		listener = gameObjectName;
	}

	public static void ShowInterstitial()
	{
		Console.WriteLine("[AppLovin ad] shown");
		Engine.Answer(() => GameObject.Find(listener).SendMessage("onAppLovinEventReceived", "HIDDENINTER"));
	}
}
