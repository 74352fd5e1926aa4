// The host's start: dotnet run --project example [-- SCENE]. Builds the scene, then reads commands
// from standard input until the input ends or the game quits.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		if (!Commands.Start(args.Length > 0 ? string.Join(" ", args) : "0")) return 1;
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) Commands.Run(line);
		return 0;
	}
}
