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
		readonly Host.Console console;
		readonly string data = Path.Combine(Path.GetTempPath(), "chess-test-" + Guid.NewGuid().ToString("N"));

		public Play(params string[] args)
		{
			Debug.quiet = true;
			var all = new string[args.Length + 2];
			args.CopyTo(all, 0);
			all[args.Length] = "--data";
			all[args.Length + 1] = data;
			Host.Program.Start(all);
			console = new Host.Console(output);
		}

		public Play Do(params string[] lines)
		{
			foreach (string line in lines) console.Run(line);
			return this;
		}

		public static T Get<T>(string name) { return Host.Console.Find(name).GetComponent<T>(); }
		public static GameObject Find(string name) { return Host.Console.Find(name); }
		public string File(string name) { return Path.Combine(data, name); }

		public void Dispose()
		{
			Engine.Reset();
			if (Directory.Exists(data)) Directory.Delete(data, true);
		}
	}
}
