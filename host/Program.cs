// The start: dotnet run --project host [-- SCENE] [--save FILE] [--log]
// Starts the engine stand-in on "Logo" (or SCENE), then plays the commands typed on standard input
// (see HostGame); with no input left it quits as Unity does (OnApplicationQuit: the save is written).
// --save FILE: the PlayerPrefs file (default ~/.mazelord.prefs); --log: the game's Debug.Log on stderr.
using System;
using System.Linq;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		string scene = "Logo", save = null;
		bool log = false;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--save" && i + 1 < args.Length) save = args[++i];
			else if (args[i] == "--log") log = true;
			else scene = args[i];
		}
		if (!Scenes.names.Contains(scene))
		{
			Console.Error.WriteLine("no scene '" + scene + "' (" + string.Join(", ", Scenes.names) + ")");
			return 1;
		}
		if (log) HostGame.LogOut = Console.Error;
		HostGame.Start(scene, save);
		string started = HostGame.Do("");
		if (started != "") Console.WriteLine(started);
		bool echo = Console.IsInputRedirected;
		for (string line; !HostGame.Quitted && (line = Console.ReadLine()) != null;)
		{
			if (echo && line.Trim() != "") Console.WriteLine("> " + line.Trim());
			string output = HostGame.Do(line);
			if (output != "") Console.WriteLine(output);
		}
		HostGame.Quit();
		return 0;
	}
}
