using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// dotnet run --project example [-- --scene N] [--seed N] [--prefs FILE] [SCRIPT]
/// Reads input lines from SCRIPT or standard input: wait S, tap X Y, drag X1 Y1 X2 Y2, press NAME,
/// key escape, focus off|on, look, autoplay on|off, quit.
/// </summary>
static class Program
{
	static int Main(string[] args) {
		int scene = 0, seed = 1;
		string prefs = null, script = null;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--scene") scene = int.Parse(args[++i]);
			else if (args[i] == "--seed") seed = int.Parse(args[++i]);
			else if (args[i] == "--prefs") prefs = args[++i];
			else script = args[i];
		}
		Debug.output = line => Console.WriteLine("  log: " + line);
		Host.Start(scene, seed, prefs);
		Engine.Step();
		TextReader input = script == null ? Console.In : new StreamReader(script);
		string line;
		while (!Application.quitRequested && (line = input.ReadLine()) != null) {
			string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			try {
				Run(w);
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
				Console.WriteLine("? " + line.Trim() + " (" + e.Message + ")");
			}
		}
		if (prefs != null) PlayerPrefs.Save(prefs);
		Console.WriteLine("bye");
		return 0;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Run(string[] w) {
		switch (w[0]) {
			case "wait": Host.Wait(F(w[1])); break;
			case "tap": Host.Tap(F(w[1]), F(w[2])); break;
			case "drag": Host.Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4])); break;
			case "press": Host.Press(string.Join(" ", w, 1, w.Length - 1)); break;
			case "key": Host.Key(w[1] == "escape" ? KeyCode.Escape : KeyCode.None); break;
			case "focus": Host.Focus(w[1] == "on"); break;
			case "look": Console.WriteLine(Host.Look()); break;
			case "autoplay": Host.Autoplay(w[1] == "on"); break;
			case "quit": Application.Quit(); break;
			default: Console.WriteLine("? unknown command " + w[0]); break;
		}
	}
}
