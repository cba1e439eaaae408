// The start: does the Unity player's part and no more. It registers level "Main" (index 1), whose
// root object MainLoop carries Main and ButtonUIPickAniMgr, builds scene 0's object with the expiry
// check LimitForExecute (first, so its Awake runs first) and SplashScene, and runs the player loop
// until Application.Quit or the given number of frames.
using System;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : int.MaxValue;
		Engine.RegisterLevel("Main", 1, BuildMain);
		GameObject splash = new GameObject("SplashScene");
		splash.AddComponent<LimitForExecute>();
		splash.AddComponent<SplashScene>();
		int ran = Engine.Run(frames);
		Debug.Log("Player: ran " + ran + " frames" + (Engine.QuitRequested ? ", quit" : ""));
		return Engine.Errors.Count == 0 ? 0 : 1;
	}

	static void BuildMain()
	{
		GameObject mainLoop = new GameObject("MainLoop");
		mainLoop.AddComponent<Main>();
		mainLoop.AddComponent<ButtonUIPickAniMgr>();
	}
}
