// The host's typed input: one command a line, as the README lists them.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Commands
{
	/// <summary>Starts the engine stand-in afresh on a scene of the build list (a name or an index).</summary>
	public static bool Start(string scene)
	{
		// Reset comes first so a restart drops the previous scene's objects, coroutines, prefs,
		// queued input and quit flag. The build list and builder must be set before Load, because
		// Load looks the scene up in BuildList and then calls BuildScene. Gives false, with
		// nothing built, when the scene is not in the list.
		Engine.Reset();
		Engine.BuildList = Scenes.BuildList;
		Engine.BuildScene = Scenes.Build;
		return Engine.Load(scene);
	}

	public static void Run(string line)
	{
		// Runs of spaces make no empty words, so a blank or all-space line does nothing.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		try
		{
			// Execute gives false for an unknown command or a wrong argument count.
			// FormatException comes from a number that will not parse. ArgumentException comes
			// from Find, from an unknown key name in Enum.Parse, or from the rpm check. Any other
			// exception goes on to the caller.
			if (!Execute(words[0], words.Skip(1).ToArray())) Console.WriteLine("Cannot read: " + line);
		}
		catch (FormatException)
		{
			Console.WriteLine("Cannot read a number in: " + line);
		}
		catch (ArgumentException e)
		{
			Console.WriteLine(e.Message);
		}
	}

	/// <summary>
	/// The invariant culture makes "1.5" read the same on every machine locale.
	/// </summary>
	private static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	/// <summary>
	/// Joins all but the last `trailing` words, so names may hold spaces: ["Main", "Camera", "2"]
	/// with trailing 1 gives "Main Camera".
	/// </summary>
	private static string Name(string[] words, int trailing) { return string.Join(" ", words.Take(words.Length - trailing)); }

	/// <summary>The first object of that name, active or not.</summary>
	public static GameObject Find(string name)
	{
		// Only the first match in Engine.Objects order is reachable, so later objects with the
		// same name cannot be addressed.
		GameObject found = Engine.Objects.FirstOrDefault(o => o.name == name);
		if (found == null) throw new ArgumentException("No object named '" + name + "' in the scene.");
		return found;
	}

	private static bool Execute(string command, string[] words)
	{
		switch (command)
		{
			case "frames":
				int count = words.Length == 0 ? 1 : int.Parse(words[0]);
				// The count defaults to 1, and the loop stops early once the game asks to quit.
				for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.Frame();
				// A second argument is reported as unreadable only after the frames have already
				// run.
				return words.Length <= 1;
			case "click":
				if (words.Length != 2) return false;
				Input.Click(new Vector2(Number(words[0]), Number(words[1])));
				return true;
			case "key":
				if (words.Length != 1) return false;
				Input.PressKey(Enum.Parse<KeyCode>(words[0], true));
				return true;
			case "touch":
				if (words.Length != 4) return false;
				// Any word other than began, moved or ended maps to Stationary as a marker and is
				// rejected on the next line, so a touch cannot be set stationary by hand.
				TouchPhase phase = words[1] == "began" ? TouchPhase.Began : words[1] == "moved" ? TouchPhase.Moved : words[1] == "ended" ? TouchPhase.Ended : TouchPhase.Stationary;
				if (phase == TouchPhase.Stationary) return false;
				Input.SetTouch(int.Parse(words[0]), phase, new Vector2(Number(words[2]), Number(words[3])));
				return true;
			case "axis":
				if (words.Length < 2) return false;
				Input.SetAxis(Name(words, 1), Number(words[words.Length - 1]));
				return true;
			case "collide":
				if (words.Length < 2) return false;
				// The receiver's name is the first word only; everything after it names the other
				// object.
				GameObject other = Find(string.Join(" ", words.Skip(1)));
				Find(words[0]).SendMessage("OnCollisionEnter", new Collision(other));
				return true;
			case "mouse":
				// The last word picks the message and the words before it name the object. For
				// example, "mouse PlayItem down" sends OnMouseDown.
				string message = words.Length < 2 ? null : words[words.Length - 1] == "enter" ? "OnMouseEnter" : words[words.Length - 1] == "exit" ? "OnMouseExit" : words[words.Length - 1] == "down" ? "OnMouseDown" : null;
				if (message == null) return false;
				Find(Name(words, 1)).SendMessage(message, null);
				return true;
			case "move":
				if (words.Length < 4) return false;
				int n = words.Length;
				// The last three words are x, y and z, and everything before them is the name. For
				// example, "move Main Camera 0 3 -10" gives n = 5 and the name "Main Camera".
				Find(Name(words, 3)).transform.position = new Vector3(Number(words[n - 3]), Number(words[n - 2]), Number(words[n - 1]));
				return true;
			case "rpm":
				if (words.Length < 2) return false;
				WheelCollider wheel = Find(Name(words, 1)).GetComponent<WheelCollider>();
				if (wheel == null) throw new ArgumentException(Name(words, 1) + " has no WheelCollider.");
				wheel.rpm = Number(words[words.Length - 1]);
				return true;
			case "load":
				if (words.Length != 1) return false;
				// The result is ignored; an unknown scene only gets the error that Engine logs.
				Engine.Load(words[0]);
				return true;
			case "show":
				Show(Find(Name(words, 0)));
				return true;
			case "screen":
				// Lists last frame's GUI calls, then the GUITexture and GUIText of every active
				// object.
				foreach (GUICall call in GUI.Drawn) Console.WriteLine(call);
				foreach (GameObject o in Engine.Objects.Where(o => o.activeSelf))
				{
					GUITexture texture = o.GetComponent<GUITexture>();
					GUIText text = o.GetComponent<GUIText>();
					if (texture) Console.WriteLine("GUITexture " + o.name + " " + texture.pixelInset + " " + Describe(texture.texture));
					if (text) Console.WriteLine("GUIText " + o.name + " " + text.text);
				}
				return true;
			case "prefs":
				foreach (var pref in PlayerPrefs.All) Console.WriteLine(pref.Key + " " + pref.Value);
				return true;
		}
		return false;
	}

	private static void Show(GameObject shown)
	{
		Console.WriteLine(shown.name + (shown.activeSelf ? " active" : " inactive") + ", position " + shown.transform.position + ", rotation " + shown.transform.rotation);
		// Transform is skipped because its position and rotation are already on the first line.
		foreach (Component component in shown.GetComponents<Component>().Where(c => !(c is Transform)))
		{
			Console.WriteLine("  " + component.GetType().Name);
			// Lists public instance and static fields, including ones inherited from base classes.
			foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
				Console.WriteLine("    " + field.Name + " " + Describe(field.GetValue(component)));
		}
	}

	private static string Describe(object value)
	{
		if (value == null) return "null";
		if (value is GUIStyle) return "style " + Describe(((GUIStyle)value).normal.background);
		if (value is LTRect) return ((LTRect)value).rect.ToString();
		// Strings are tested before IEnumerable, because a string is also a sequence of chars and
		// would print as a list.
		if (value is string) return (string)value;
		// Each element is described recursively, so nested collections print as nested brackets.
		if (value is IEnumerable) return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Describe)) + "]";
		return value.ToString();
	}
}
