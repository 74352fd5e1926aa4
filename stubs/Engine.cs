// Engine stand-in (not the Unity engine): the frame loop, coroutines, scene loading, time, input,
// player prefs, resources and the log. `Engine` is the host's handle on it: the build list, the
// scene builder, one frame at a time, and a reset between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Scene names by build index.</summary>
		public static string[] BuildList = new string[0];
		/// <summary>Builds the named scene's objects; called when a level loads.</summary>
		public static Action<string> BuildScene;
		public static bool QuitRequested { get; internal set; }
		public static IReadOnlyList<GameObject> Objects { get { return GameObject.all; } }

		internal static long frameCount, levelStartFrame;
		internal static int pendingLevel = -1;
		private static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		private class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public long readyFrame;
			public double readyTime;
		}

		/// <summary>The build index of a scene name or index, or -1 with an error logged.</summary>
		internal static int IndexOf(string scene)
		{
			int index;
			if (!int.TryParse(scene, out index)) index = Array.IndexOf(BuildList, scene);
			if (index >= 0 && index < BuildList.Length) return index;
			Debug.LogError("Scene '" + scene + "' is not in the build list; nothing loads.");
			return -1;
		}

		/// <summary>Loads a scene now: every object goes, then the host builds the scene.</summary>
		public static bool Load(string scene)
		{
			int index = IndexOf(scene);
			if (index < 0) return false;
			ClearScene();
			Application.loadedLevel = index;
			levelStartFrame = frameCount;
			BuildScene(BuildList[index]);
			return true;
		}

		/// <summary>Every object goes, and its coroutines, loads and tweens with it.</summary>
		private static void ClearScene()
		{
			GameObject.all.Clear();
			routines.Clear();
			loading.Clear();
			LeanTween.Clear();
		}

		public static void Reset()
		{
			ClearScene();
			PlayerPrefs.values.Clear();
			Input.Clear();
			frameCount = levelStartFrame = 0;
			pendingLevel = -1;
			QuitRequested = AudioListener.pause = false;
		}

		/// <summary>One frame of 0.02 s: FixedUpdate, Update, coroutines, tweens, LateUpdate, OnPreCull, OnGUI; then loading.</summary>
		public static void Frame()
		{
			frameCount++;
			Input.NextFrame();
			List<MonoBehaviour> behaviours = Active<MonoBehaviour>();
			foreach (MonoBehaviour behaviour in behaviours)
				if (!behaviour.started)
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			// FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
			// times per frame on its own fixed timestep.
			Each(behaviours, "FixedUpdate");
			Each(behaviours, "Update");
			foreach (Routine routine in routines.ToArray())
				if (routine.owner.gameObject.activeSelf && frameCount >= routine.readyFrame && Time.time >= routine.readyTime) Resume(routine);
			LeanTween.Step(Time.deltaTime);
			Each(behaviours, "LateUpdate");
			foreach (Camera camera in Active<Camera>())
				Each(new List<MonoBehaviour>(camera.gameObject.GetComponents<MonoBehaviour>()), "OnPreCull");
			GUI.drawn.Clear();
			foreach (MonoBehaviour behaviour in behaviours)
			{
				GUI.BeginScript();
				Call(behaviour, "OnGUI");
			}
			foreach (AsyncOperation operation in loading.ToArray())
			{
				// Async loads here advance by a fixed 0.25 per frame, so one finishes on its
				// fourth frame. In Unity, progress follows the actual loading.
				operation.progress = Math.Min(1, operation.progress + 0.25f);
				if (operation.isDone) pendingLevel = operation.level;
			}
			int level = pendingLevel;
			pendingLevel = -1;
			if (level >= 0) Load(level.ToString());
		}

		private static List<T> Active<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject o in GameObject.all.ToArray())
				if (o.activeSelf) found.AddRange(o.GetComponents<T>());
			return found;
		}

		private static void Each(List<MonoBehaviour> behaviours, string method)
		{
			foreach (MonoBehaviour behaviour in behaviours)
				if (behaviour.gameObject.activeSelf) Call(behaviour, method);
		}

		/// <summary>Calls a script's method by name, with the argument where it takes one; an exception is logged as the engine does.</summary>
		internal static void Call(Component target, string name, object argument = null)
		{
			MethodInfo method;
			(Type, string) key = (target.GetType(), name);
			if (!methods.TryGetValue(key, out method))
			{
				method = Array.Find(target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), m => m.Name == name && m.GetParameters().Length <= 1);
				methods[key] = method;
			}
			if (method == null) return;
			try
			{
				method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + " in " + key.Item1.Name + "." + name + ": " + e.InnerException.Message);
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine routine = new Routine { owner = owner, body = body };
			routines.Add(routine);
			Resume(routine);
		}

		private static void Resume(Routine routine)
		{
			if (!routine.body.MoveNext())
			{
				routines.Remove(routine);
				return;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.readyFrame = frameCount + 1;
			routine.readyTime = wait == null ? 0 : Time.time + wait.seconds;
		}
	}

	public static class Time
	{
		/// <summary>
		/// A fixed 0.02 s per frame, so 50 frames make one second. Unity's deltaTime varies with
		/// the real frame time.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get { return (float)(Engine.frameCount / 50.0); } }
		public static float timeSinceLevelLoad { get { return (float)((Engine.frameCount - Engine.levelStartFrame) / 50.0); } }
	}

	public enum ScreenOrientation { Landscape, LandscapeLeft }

	public static class Screen
	{
		/// <summary>
		/// The screen is always 1280 by 720 here; Unity reports the actual display or window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static ScreenOrientation orientation { get; set; }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get { return Engine.BuildList[loadedLevel]; } }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(int index) { LoadLevel(index.ToString()); }
		public static void LoadLevel(string name)
		{
			int index = Engine.IndexOf(name);
			if (index >= 0) Engine.pendingLevel = index;
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation operation = new AsyncOperation { level = index };
			if (Engine.IndexOf(index.ToString()) >= 0) Engine.loading.Add(operation);
			return operation;
		}

		public static void Quit() { Engine.QuitRequested = true; }
		/// <summary>
		/// Only logs the URL; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public class AsyncOperation
	{
		internal int level;
		public float progress { get; internal set; }
		public bool isDone { get { return progress >= 1; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public enum KeyCode { Escape }

	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>Touches start bottom left, y up; the host's input takes effect in the next frame.</summary>
	public static class Input
	{
		private static List<Touch> current = new List<Touch>(), queued = new List<Touch>();
		private static HashSet<KeyCode> keys = new HashSet<KeyCode>(), queuedKeys = new HashSet<KeyCode>();
		private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		private static Vector2? queuedClick;
		internal static Vector2? click;

		public static Touch[] touches { get { return current.ToArray(); } }
		public static int touchCount { get { return current.Count; } }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static float GetAxis(string axisName) { float value; return axes.TryGetValue(axisName, out value) ? value : 0; }

		public static void SetTouch(int fingerId, TouchPhase phase, Vector2 position) { queued.Add(new Touch { fingerId = fingerId, phase = phase, position = position }); }
		public static void PressKey(KeyCode key) { queuedKeys.Add(key); }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		/// <summary>A click at a point in GUI coordinates (top left, y down).</summary>
		public static void Click(Vector2 point) { queuedClick = point; }

		internal static void NextFrame()
		{
			current.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < current.Count; i++)
				current[i] = new Touch { fingerId = current[i].fingerId, phase = TouchPhase.Stationary, position = current[i].position };
			foreach (Touch touch in queued)
			{
				int i = current.FindIndex(t => t.fingerId == touch.fingerId);
				if (touch.phase == TouchPhase.Began && i < 0) current.Add(touch);
				else if (touch.phase != TouchPhase.Began && i >= 0) current[i] = touch;
			}
			queued.Clear();
			keys = queuedKeys;
			queuedKeys = new HashSet<KeyCode>();
			click = queuedClick;
			queuedClick = null;
		}

		internal static void Clear()
		{
			current.Clear();
			queued.Clear();
			keys.Clear();
			queuedKeys.Clear();
			axes.Clear();
			click = queuedClick = null;
		}
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live in memory and are lost when the program ends; Unity stores them on disk.
		/// </summary>
		internal static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>();
		public static IReadOnlyDictionary<string, int> All { get { return values; } }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int value; return values.TryGetValue(key, out value) ? value : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		/// <summary>
		/// Save does nothing here, since there is no storage.
		/// </summary>
		public static void Save() { }
	}

	/// <summary>A blank placeholder for each file in Resources/ beside the program.</summary>
	public static class Resources
	{
		private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object asset;
			if (loaded.TryGetValue(path, out asset)) return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(file + ".png")) asset = new Texture2D { name = path };
			else if (File.Exists(file + ".wav")) asset = new AudioClip { name = path };
			else if (File.Exists(file + ".ttf")) asset = new Font { name = path };
			return loaded[path] = asset;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// Errors go to the same console output as ordinary log lines.
		/// </summary>
		public static void LogError(object message) { Console.WriteLine(message); }
	}
}
