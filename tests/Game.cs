// Drives the player as a user would, one test at a time: a fresh player, prefs file and globals.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game : IDisposable
{
	// TSS_GLB as a new player has it
	static readonly Dictionary<FieldInfo, object> startGlobals = typeof(TSS_GLB).GetFields().Where(f => !f.IsLiteral).ToDictionary(f => f, f => f.GetValue(null));
	protected readonly string folder = Directory.CreateTempSubdirectory("tss").FullName;

	protected Game()
	{
		Directory.SetCurrentDirectory(folder);
		foreach (FieldInfo global in startGlobals.Keys)
			global.SetValue(null, global.FieldType == typeof(UnityScript.Lang.Array) ? new UnityScript.Lang.Array() : startGlobals[global]);
		// Output is dropped so the tests print nothing.
		Host.Output = _ => { };
	}

	// starts the player and waits for the time slip screen
	protected void Start(params string[] options)
	{
		// These options go after the caller's; the player takes an option's first occurrence, so a
		// caller's --prefs or --seed wins.
		Player.Start(options.Concat(new[] { "--prefs", Path.Combine(folder, "prefs.json"), "--seed", "3" }).ToArray());
		Run("wait 1.5");
	}

	// from the time slip screen, simulates the given time slip of run_data_02
	protected void Simulate(int timeSlip)
	{
		Start();
		// The screen opens on time slip 1, so slip N takes N - 1 clicks on Next.
		for (int i = 1; i < timeSlip; i++)
			Run("click Next");
		Run("click Simulate", "wait 1.1");
		Assert.Equal("03_Simulation", Application.loadedLevelName);
	}

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Player.Command(command);
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }

	protected static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	// a label's text, or the text of its "Label" child
	protected static string Text(string name)
	{
		GameObject obj = GameObject.Find(name);
		return (obj.GetComponent<UILabel>() ?? obj.transform.Find("Label").GetComponent<UILabel>()).text;
	}

	protected static bool Logged(string text) { return Host.Logs.Any(l => l.Contains(text)); }

	public void Dispose()
	{
		// Moves out of the folder first, as the current directory may not be deletable.
		Directory.SetCurrentDirectory(Path.GetTempPath());
		Directory.Delete(folder, true);
	}
}
