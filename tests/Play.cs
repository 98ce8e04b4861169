using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	// A run of the host: its scene builder and its console, on a data folder of its own.
	public sealed class Play : IDisposable
	{
		public readonly StringWriter output = new StringWriter();
		readonly System.Text.StringBuilder log = new System.Text.StringBuilder();
		public string Log { get { return log.ToString(); } }
		void Logged(string line) { log.AppendLine(line); }
		readonly Host.Console console;
		readonly string data = Path.Combine(Path.GetTempPath(), "chess-test-" + Guid.NewGuid().ToString("N"));

		// A play level whose board replays these moves ("from to", one a line) from its record.
		public static Play Replaying(string moves, params string[] args)
		{
			var play = new Play(false);
			Directory.CreateDirectory(play.data);
			System.IO.File.WriteAllText(Path.Combine(play.data, "LastChess.txt"), moves.Replace(" / ", "\n") + "\n");
			var all = new string[args.Length + 3];
			args.CopyTo(all, 0);
			all[args.Length] = "--scene";
			all[args.Length + 1] = "2";
			all[args.Length + 2] = "--load";
			play.Begin(all);
			return play;
		}

		Play(bool start)
		{
			console = new Host.Console(output);
			Debug.logged += Logged;
		}

		public Play(params string[] args) : this(false) { Begin(args); }

		void Begin(string[] args)
		{
			Debug.quiet = true;
			var all = new string[args.Length + 2];
			args.CopyTo(all, 0);
			all[args.Length] = "--data";
			all[args.Length + 1] = data;
			Host.Program.Start(all);
		}

		public Play Do(params string[] lines)
		{
			foreach (string line in lines) console.Run(line);
			return this;
		}

		public static T Get<T>(string name) { return Host.Console.Find(name).GetComponent<T>(); }
		public static GameObject Find(string name) { return Host.Console.Find(name); }
		public string File(string name) { return Path.Combine(data, name); }

		// Runs frames until the condition holds; fails after that much game time.
		public void Until(Func<bool> condition, float seconds)
		{
			for (float t = 0; !condition(); t += Time.frameStep)
			{
				Assert.True(t < seconds, "not within " + seconds + " s");
				Engine.Frame();
			}
		}

		public void Dispose()
		{
			Debug.logged -= Logged;
			Engine.Reset();
			if (Directory.Exists(data)) Directory.Delete(data, true);
		}
	}
}
