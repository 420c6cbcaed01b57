using System;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts the example as a fresh program (its own prefs file, the scripts' statics as at start)
/// and carries out console commands, returning what they printed.
/// </summary>
public class Game : IDisposable
{
	readonly string _prefs = Path.GetTempFileName ();
	Host _host;

	/// <summary>Starts with the given prefs lines, key=value, saved before.</summary>
	public Game (params string[] prefs)
	{
		File.WriteAllLines (_prefs, prefs);
		Restart ();
	}

	/// <summary>Starts the program again on the same prefs file; the scripts' statics are cleared once the old scene is gone.</summary>
	public void Restart ()
	{
		_host = new Host (_prefs);
		foreach (FieldInfo f in typeof(Gamemanager).Assembly.GetTypes ().SelectMany (t => t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
			if (!f.IsLiteral && !f.IsInitOnly)
				f.SetValue (null, f.FieldType.IsValueType ? Activator.CreateInstance (f.FieldType) : null);
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public string Run (params string[] commands)
	{
		StringWriter output = new StringWriter ();
		TextWriter before = Console.Out;
		Console.SetOut (output);
		try {
			foreach (string c in commands)
				_host.Run (c);
		} finally {
			Console.SetOut (before);
		}
		return output.ToString ();
	}

	/// <summary>Asserts that `show NAME` prints each of the lines.</summary>
	public void Shows (string name, params string[] lines)
	{
		string shown = Run ("show \"" + name + "\"");
		foreach (string line in lines)
			Assert.Contains (line, shown);
	}

	/// <summary>The position, rotation or scale that `show NAME` prints.</summary>
	public Vector3 Get (string name, string what)
	{
		Match m = Regex.Match (Run ("show \"" + name + "\""), what + " \\(([-\\d.]+), ([-\\d.]+), ([-\\d.]+)\\)");
		Assert.True (m.Success, name + " has no " + what);
		return new Vector3 (Number (m.Groups [1].Value), Number (m.Groups [2].Value), Number (m.Groups [3].Value));
	}

	/// <summary>The first number after the word in `show NAME`.</summary>
	public float Value (string name, string word)
	{
		Match m = Regex.Match (Run ("show \"" + name + "\""), Regex.Escape (word) + "[ =]?([-\\d.]+)");
		Assert.True (m.Success, name + " shows no " + word);
		return Number (m.Groups [1].Value);
	}

	static float Number (string s) { return float.Parse (s, CultureInfo.InvariantCulture); }

	public void Dispose () { File.Delete (_prefs); }
}
