using System;
using UnityEngine;

/// <summary>
/// Starts the game on the engine stand-in: builds the first scene, then runs the player's commands
/// read from standard input (one a line, see Commands) and quits at the end of input.
/// </summary>
public static class Program
{
	const string Usage = "usage: dotnet run --project example -- [--language EN|FR] [--mode Family|Hot|Picole] [--scene splash|game|basics|sequences|appstore]";

	/// <summary>
	/// Scene names for --scene, in build index order: the splash (0) loads the game (1); the others
	/// are the plug-ins' demo scenes. Every launch starts from a fresh engine (saved data stays).
	/// </summary>
	static readonly string[] sceneNames = { "splash", "game", "basics", "sequences", "appstore" };

	public static int Main(string[] args)
	{
		string language = "EN";
		string mode = "Family";
		string scene = "splash";
		for (int i = 0; i < args.Length; i += 2)
		{
			string value = i + 1 < args.Length ? args[i + 1] : null;
			switch (value == null ? null : args[i])
			{
				case "--language": language = value; break;
				case "--mode": mode = value; break;
				case "--scene": scene = value.ToLowerInvariant(); break;
				default: Console.Error.WriteLine(Usage); return 2;
			}
		}
		int index = Array.IndexOf(sceneNames, scene);
		try
		{
			Scenes.Register(language, mode);
			if (index < 0)
			{
				throw new ArgumentException("unknown scene '" + scene + "'");
			}
		}
		catch (ArgumentException e)
		{
			Console.Error.WriteLine(e.Message);
			Console.Error.WriteLine(Usage);
			return 2;
		}
		EngineHost.Reset();
		Scenes.Register(language, mode);
		EngineHost.RegisterScene(2, Scenes.Basics);
		EngineHost.RegisterScene(3, Scenes.Sequences);
		EngineHost.RegisterScene(4, Scenes.AppstoreTest);
		EngineHost.LoadScene(index);
		Commands.Quitting = false;

		string line;
		while (!Commands.Quitting && (line = Console.In.ReadLine()) != null)
		{
			Commands.Run(line);
		}
		if (!Commands.Quitting)
		{
			Commands.Run("quit");
		}
		return 0;
	}
}
