// Stand-in for the native mobile app that embeds the player (the host): the calls the scripts make into it.
// Each call prints itself with its arguments; where the app answers, it answers as it does, by a message to "Script".
using System;
using UnityEngine;

public static class SDK
{
	// What the pay question and a purchase are answered with; only a test sets it.
	public static bool AnswerPaid;

	static void Call(string name, params string[] args)
	{
		Console.WriteLine("SDK." + name + "(" + string.Join(", ", args) + ")");
	}

	static void Answer(string method, string arg)
	{
		GameObject script = GameObject.Find("Script");
		if (script != null)
			script.SendMessage(method, arg);
	}

	public static void ActivateSplash() { Call("ActivateSplash"); }
	public static void ActivateFlash() { Call("ActivateFlash"); }
	public static void ActivateFlash1() { Call("ActivateFlash1"); }
	public static void ActivateFlash2() { Call("ActivateFlash2"); }
	public static void ActivateHideUnity() { Call("ActivateHideUnity"); }
	public static void ActivateRenderImage() { Call("ActivateRenderImage"); }
	public static void ActivateSaveImage() { Call("ActivateSaveImage"); }
	public static void ActivateShowSuitListView() { Call("ActivateShowSuitListView"); }
	public static void ActivateAskShowedFeature() { Call("ActivateAskShowedFeature"); }
	public static void ActivateShowedFeature(string ver) { Call("ActivateShowedFeature", ver); }
	public static void ActivateGetPhoto(string file) { Call("ActivateGetPhoto", file); }
	public static void ActivateDeleteSuit(string id) { Call("ActivateDeleteSuit", id); }
	public static void ActivateDownLoadModel(string url) { Call("ActivateDownLoadModel", url); }
	public static void ActivateFaceSave(string json, string thumb, string faceMap) { Call("ActivateFaceSave", json, thumb, faceMap); }
	public static void ActivateSaveScene(string json, string picPath, string faceMapPath) { Call("ActivateSaveScene", json, picPath, faceMapPath); }
	public static void ActivateSaveSuit(string json, string thumbName, string isSave) { Call("ActivateSaveSuit", json, thumbName, isSave); }

	public static void ActivateAskPay()
	{
		Call("ActivateAskPay");
		Answer("AnswerPay", AnswerPaid ? "true" : "false");
	}

	public static void ActivateBuyIt()
	{
		Call("ActivateBuyIt");
		Answer("BuyDone", AnswerPaid ? "true" : "false");
	}
}
