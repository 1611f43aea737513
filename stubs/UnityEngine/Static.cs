// Stand-in for Unity's static services: Random, Time, Application, Resources, Debug, Input, Screen, GUI and Gizmos.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(0);
		static int seedValue;

		// Setting the seed restarts the sequence.
		public static int seed
		{
			get { return seedValue; }
			set
			{
				seedValue = value;
				rng = new System.Random(value);
			}
		}

		// max excluded; min when max <= min
		public static int Range(int min, int max)
		{
			return max <= min ? min : rng.Next(min, max);
		}

		// both ends included
		public static float Range(float min, float max)
		{
			float t = (float)(rng.Next(0, 16777217) / 16777216.0);
			return min + (max - min) * t;
		}
	}

	public static class Time
	{
		internal static double now;
		internal static double sinceLevelLoad;
		static float scale = 1f;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; } = 0.02f;
		public static float timeSinceLevelLoad { get { return (float)sinceLevelLoad; } }
		public static int frameCount { get; internal set; }

		// Scales deltaTime and how fast time advances; 0 pauses.
		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";

		// The level loads at the end of the frame.
		public static void LoadLevel(string name)
		{
			Engine.pendingLevel = name;
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.quit = true;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}
	}

	// Returns what the host registered with Engine.RegisterResource.
	public static class Resources
	{
		public static Object Load(string path)
		{
			Object found;
			return Engine.resources.TryGetValue(path, out found) ? found : null;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found = Load(path);
			return found != null && systemTypeInstance.IsInstanceOfType(found) ? found : null;
		}
	}

	public enum LogType
	{
		Error = 0,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public static class Debug
	{
		// Where every log line goes; by default standard output.
		public static Action<LogType, string> logHandler = WriteToConsole;

		// Errors since the last Engine.Reset().
		public static int errorCount { get; internal set; }

		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }

		static void Write(LogType type, object message)
		{
			if (type == LogType.Error || type == LogType.Exception)
				errorCount++;
			string text = message == null ? "Null" : message.ToString();
			if (logHandler != null)
				logHandler(type, text);
		}

		static void WriteToConsole(LogType type, string text)
		{
			string prefix = type == LogType.Warning ? "Warning: " : type == LogType.Log ? "" : "Error: ";
			Console.Out.WriteLine(prefix + text);
		}
	}

	// No touch screen or keyboard here: nothing is ever pressed.
	public static class Input
	{
		public static bool multiTouchEnabled { get; set; } = true;
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	// Immediate-mode GUI draws nothing here; the host presses a button by its text.
	public static class GUI
	{
		// Set by the host: the text of the button the finger presses.
		public static string pressed;

		// True once for the pressed text.
		public static bool Button(Rect position, string text)
		{
			if (text != pressed)
				return false;
			pressed = null;
			return true;
		}
	}

	// Records what would be drawn, one line a shape.
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static readonly List<string> drawn = new List<string>();

		public static void DrawLine(Vector3 from, Vector3 to)
		{
			drawn.Add("Line " + from + " " + to + " " + color);
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
			drawn.Add("Sphere " + center + " " + radius.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + color);
		}
	}
}
