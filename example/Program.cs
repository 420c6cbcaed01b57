using System;

public static class Program
{
	public static void Main (string[] args)
	{
		int at = Array.IndexOf (args, "--prefs");
		Host host = new Host (at >= 0 && at + 1 < args.Length ? args [at + 1] : "playerprefs.txt");
		string line;
		while (!host.done && (line = Console.ReadLine ()) != null)
			host.Run (line);
	}
}
