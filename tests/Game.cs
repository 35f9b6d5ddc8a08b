using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one world per process, so the tests take turns.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>The example's scene, started in a folder of its own; Do types commands and returns what they print.</summary>
public class Game
{
	public readonly string folder;

	public Game (string folder = null, bool perf = false)
	{
		this.folder = folder ?? Directory.CreateTempSubdirectory ().FullName;
		Directory.SetCurrentDirectory (this.folder);
		if (perf)
			Scene.BuildPerf ();
		else
			Scene.Build ();
	}

	public string Do (params string[] commands)
	{
		StringWriter output = new StringWriter ();
		TextWriter console = Console.Out;
		Console.SetOut (output);
		try {
			foreach (string command in commands)
				Host.Run (command);
		} finally {
			Console.SetOut (console);
		}
		return output.ToString ();
	}

	public T Get<T> (string name)
	{
		return Engine.Objects.First (o => o.name == name).GetComponent<T> ();
	}

	public GameManager Manager { get { return Get<GameManager> ("GameManager"); } }

	/// <summary>Title screen, then the mode zombie touched (TimeAttack, KillCount or QuickShot), then the countdown to Playing.</summary>
	public void Play (string mode)
	{
		int x = mode == "TimeAttack" ? 150 : mode == "KillCount" ? 400 : 649;
		Do ("wait 3", "touch 234 203", "wait 3", "touch " + x + " 203", "wait 5");
	}
}
