// The start: registers the levels, loads the first and reads the user's commands.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		// Sets up the player as the options say: screen, frame rate, data folder, seed.
		public static void Start(string[] args)
		{
			// Invariant culture for this and later threads, so numbers parse and print the same on
			// any machine.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			object scene = 0;
			int w = 1280, h = 720, fps = 30, seed = 0;
			string data = "data";
			Scenes.loadLastChess = false;
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					// A number picks the level by index, any other text by name; an option given
					// last with no value throws.
					case "--scene": scene = int.TryParse(args[++i], out int n) ? (object)n : args[i]; break;
					// Takes WIDTHxHEIGHT, for example 1280x720.
					case "--screen": string[] wh = args[++i].Split('x'); w = int.Parse(wh[0]); h = int.Parse(wh[1]); break;
					case "--fps": fps = int.Parse(args[++i]); break;
					case "--data": data = args[++i]; break;
					case "--seed": seed = int.Parse(args[++i]); break;
					case "--load": Scenes.loadLastChess = true; break;
					default: throw new ArgumentException("unknown option " + args[i]);
				}
			}
			Directory.CreateDirectory(data);
			// The data folder is made first and serves as both data and persistent path, so prefs
			// and saves land in it.
			Application.persistentDataPath = Application.dataPath = Path.GetFullPath(data);
			// After the paths, so prefs read from the new folder; the engine is reset before
			// levels are registered and loaded.
			PlayerPrefs.Reload();
			Engine.Reset();
			Screen.SetSize(w, h);
			Time.frameStep = 1f / fps;
			UnityEngine.Random.InitState(seed);
			Scenes.Register();
			Engine.LoadLevel(scene);
		}

		public static void Main(string[] args)
		{
			Start(args);
			var console = new Console(System.Console.Out);
			string line;
			// Stops at end of input, on quit, or when a command asks to quit.
			while (!Engine.QuitRequested && (line = System.Console.ReadLine()) != null)
				if (!console.Run(line)) break;
		}
	}
}
