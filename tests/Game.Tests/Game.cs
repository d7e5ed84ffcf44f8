using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The example's runner on one scene, in a process of its own with its own save folder and random
/// seed: commands are typed in as a player would, and what it prints is returned.
/// </summary>
sealed class Game : IDisposable
{
	const string End = "end-of-commands";
	readonly Process process;

	public Game(string scene, int seed = 1, string save = null, params (string, string)[] env)
	{
		var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "example.dll"));
		start.ArgumentList.Add(scene);
		start.Environment["UNITY_PERSISTENT_DATA_PATH"] = save ?? NewFolder();
		start.Environment["UNITY_RANDOM_SEED"] = seed.ToString();
		foreach ((string name, string value) in env)
			start.Environment[name] = value;
		process = Process.Start(start);
	}

	public static string NewFolder() { return Directory.CreateTempSubdirectory("game-").FullName; }

	/// <summary>
	/// Types the commands, one a line, and returns what was printed until they were done.
	/// </summary>
	public string Type(string commands)
	{
		process.StandardInput.WriteLine(commands + "\nshow " + End);
		var output = new StringBuilder();
		string line;
		while ((line = process.StandardOutput.ReadLine()) != null && line != "no active object " + End)
			output.AppendLine(line);
		return output.ToString();
	}

	public static string Run(string scene, string commands, int seed = 1, string save = null, params (string, string)[] env)
	{
		using (var game = new Game(scene, seed, save, env))
			return game.Type(commands);
	}

	public void Dispose()
	{
		process.StandardInput.Close();
		process.WaitForExit();
	}

	/// <summary>
	/// The position that the nth line shown for this object gives.
	/// </summary>
	public static Vector3 Position(string output, string name, int nth = 0)
	{
		Match m = Regex.Matches(output, "^ *" + Regex.Escape(name) + @" \((-?[\d.]+), (-?[\d.]+), (-?[\d.]+)\)", RegexOptions.Multiline)[nth];
		Func<int, float> f = i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture);
		return new Vector3(f(1), f(2), f(3));
	}

	/// <summary>
	/// The number a "save KEY" command printed.
	/// </summary>
	public static int Saved(string output, string key)
	{
		return int.Parse(Regex.Match(output, "^" + key + @" (-?\d+)$", RegexOptions.Multiline).Groups[1].Value);
	}
}

/// <summary>
/// Writes a save folder through the game's own store, with the scenes' alphabets.
/// </summary>
static class SaveFolder
{
	static SaveFolder()
	{
		var variable = new GameObject("Variable").AddComponent<Variable>();
		variable.keys = Array.ConvertAll(Scenes.Keys, n => new GameObject(n));
		variable.key_names = Array.ConvertAll(Scenes.KeyNames, n => new GameObject(n));
	}

	/// <summary>
	/// Pairs of key and value, an int or a bool.
	/// </summary>
	public static string With(params object[] pairs)
	{
		string folder = Game.NewFolder();
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
		DogGame.Data = null;
		for (int i = 0; i < pairs.Length; i += 2)
			DogGame.Set((string)pairs[i], pairs[i + 1] is bool b ? b.Enc() : ((int)pairs[i + 1]).Enc());
		DogGame.Flush();
		DogGame.Data = null;
		return folder;
	}
}
