// The host: plays the part of the Unity player. It builds each scene the game loads by name and runs
// frames, driven by typed commands read from standard input or a file.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		string profile = "profile";
		int seed = 0;
		string game = null;
		string script = null;

		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--profile": profile = args[++i]; break;
				case "--seed": seed = int.Parse(args[++i]); break;
				case "--game": game = args[++i]; break;
				default: script = args[i]; break;
			}
		}

		Host.Start(profile, seed, game);
		using (TextReader input = script != null ? File.OpenText(script) : Console.In)
		{
			Commands.RunAll(input);
		}
		return 0;
	}
}
