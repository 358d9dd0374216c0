// The start: steps the engine loop and reads typed commands that stand for the player.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] pArgs)
	{
		GameMainController controller = GameStart.Setup();
		// Sixty frames let the controller start and bring up its first scene before any command is
		// read. The loop then runs until input ends or the engine asks to quit.
		EngineLoop.Frames(60);
		Console.WriteLine("commands: enter <GameSceneId> | back | tap <x> <y> | frames <n> | quit");
		string line;
		while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			switch (words[0])
			{
			case "enter":
				// The scene name is matched ignoring case, so "photo" selects Photo. An unknown
				// name or a missing word throws here, and the program ends.
				controller.mCurrSceneManager.EnterGameScene((GameSceneId)Enum.Parse(typeof(GameSceneId), words[1], true));
				EngineLoop.Frames(150);
				break;
			case "back":
				EngineLoop.KeyDown(KeyCode.Escape);
				EngineLoop.Frames(30);
				break;
			case "tap":
				Vector3 pos = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
				// A tap is sent both as a touch and as a mouse press. It is held for one step and
				// released on the next, then the touch list is emptied so later frames see no
				// finger.
				EngineLoop.SetTouches(new Touch(0, pos, TouchPhase.Began));
				EngineLoop.MouseDown(pos);
				EngineLoop.Step();
				EngineLoop.SetTouches(new Touch(0, pos, TouchPhase.Ended));
				EngineLoop.MouseUp(pos);
				EngineLoop.Step();
				EngineLoop.SetTouches();
				EngineLoop.Frames(30);
				break;
			case "frames":
				EngineLoop.Frames(int.Parse(words[1]));
				break;
			case "quit":
				EngineLoop.Pause(true);
				return 0;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
			}
			// The scene is printed only while a scene manager is current.
			if (controller.mCurrSceneManager != null)
				Console.WriteLine("scene: " + controller.CurSceneId);
		}
		EngineLoop.Pause(true);
		return 0;
	}
}
