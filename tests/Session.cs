using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Plays the host's scenes through its own typed commands, as a user does.</summary>
static class Session
{
	public static string Play(string scene, params string[] lines)
	{
		Commands.Start(scene);
		return Type(lines);
	}

	/// <summary>Runs the commands and returns what the program printed.</summary>
	public static string Type(params string[] lines)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			foreach (string line in lines) Commands.Run(line);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static T Get<T>(string name) where T : Component
	{
		return Commands.Find(name).GetComponent<T>();
	}

	/// <summary>The last frame's GUI calls that showed this texture or text.</summary>
	public static GUICall[] Drawn(string content)
	{
		return GUI.Drawn.Where(c => c.content == content).ToArray();
	}
}
