// Stand-in for what Unity reaches on the device (UnityEngine), not the engine's own: PlayerPrefs
// kept in a file, Application, ScreenCapture (the renderer: an empty file, written and printed a
// frame later) and the Android bridge (AndroidJavaClass / AndroidJavaObject: each construction and
// call is printed; an object result is a new stand-in object, a runnable passed to a call is run).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>();
		static bool loaded;
		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

		// The first read after a start loads what the last Save wrote.
		static void Load()
		{
			if (loaded) return;
			loaded = true;
			values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int eq = line.LastIndexOf('=');
				if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			Load();
			return values.TryGetValue(key, out int v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Load();
			values[key] = value;
		}

		public static void DeleteAll()
		{
			loaded = true;
			values.Clear();
			File.Delete(FilePath);
		}

		public static void Save()
		{
			Load();
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, values.Select(kv => kv.Key + "=" + kv.Value));
		}

		/// <summary>Stand-in only: the values as they stand, for the example's "show".</summary>
		public static IReadOnlyDictionary<string, int> All { get { Load(); return values; } }

		internal static void Forget() { loaded = false; values.Clear(); }
	}

	public static class Application
	{
		/// <summary>Settable in the stand-in, so that a test keeps its saves apart.</summary>
		public static string persistentDataPath { get; set; } =
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "ParkingGame");
		public static string identifier => "com.exampledeveloper.carparking";
		public static void OpenURL(string url) => Engine.Print("OpenURL " + url);
	}

	// The capture is written after the frame is drawn, as Unity does: here an empty placeholder file.
	public static class ScreenCapture
	{
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.Combine(Application.persistentDataPath, filename);
			Engine.Later(() =>
			{
				Directory.CreateDirectory(Application.persistentDataPath);
				File.WriteAllBytes(path, new byte[0]);
				Engine.Print("CaptureScreenshot " + path);
			});
		}
	}

	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject
	{
		readonly string description;

		public AndroidJavaObject(string className, params object[] args)
		{
			description = className + "(" + Arguments(args) + ")";
			Engine.Print("Android: new " + description);
		}

		internal AndroidJavaObject(string description, bool quiet) { this.description = description; }

		public void Call(string methodName, params object[] args) => Called(methodName, args);

		public T Call<T>(string methodName, params object[] args) => Result<T>(Called(methodName, args));

		public T CallStatic<T>(string methodName, params object[] args) => Result<T>(Called(methodName, args));

		// A static string field answers its own name; an object field is a new stand-in object.
		public T GetStatic<T>(string fieldName) => Result<T>(description + "." + fieldName);

		string Called(string methodName, object[] args)
		{
			string call = description + "." + methodName + "(" + Arguments(args) + ")";
			Engine.Print("Android: " + call);
			foreach (AndroidJavaRunnable run in args.OfType<AndroidJavaRunnable>()) run();
			return call;
		}

		T Result<T>(string what)
		{
			if (typeof(T) == typeof(string)) return (T)(object)what.Substring(what.LastIndexOf('.') + 1);
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(what, true);
			return default;
		}

		static string Arguments(object[] args) => string.Join(", ", args.Select(a =>
			a is string s ? "\"" + s + "\"" : a is AndroidJavaRunnable ? "runnable" : Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture)));

		public override string ToString() => description;
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}
