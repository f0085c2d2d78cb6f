using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the scene and reads one command a line from standard input.
///   send OBJECT METHOD [ARG ...]  what a tap, a trigger or a collision does (an ARG naming an object
///                                 gives its collider, or its position where a Vector3 is asked)
///   hold KEY SECONDS              holds a key while the frames run
///   wait SECONDS                  runs the frames
///   show [OBJECT]                 what is on screen and saved, or one object
/// </summary>
public static class Program
{
	static Scene scene;

	public static void Main ()
	{
		scene = new Scene ();
		// The first frame runs (Start) before a player can tap anything.
		Engine.Run (Engine.FrameTime);
		string line;
		while ((line = System.Console.ReadLine ()) != null) {
			string[] words = line.Split (' ', System.StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				continue;
			}
			System.Console.WriteLine ("> " + line.Trim ());
			try {
				Run (words);
			} catch (System.Exception e) when (e is System.FormatException || e is System.ArgumentException || e is System.Collections.Generic.KeyNotFoundException || e is System.IndexOutOfRangeException) {
				System.Console.WriteLine ("  cannot do that: " + e.Message);
			} catch (TargetInvocationException e) {
				// A script's exception in a direct call is reported and play goes on.
				System.Console.WriteLine ("  cannot do that: " + e.InnerException.GetType ().Name + ": " + e.InnerException.Message);
			}
		}
	}

	static void Run (string[] words)
	{
		switch (words[0]) {
		case "send":
			Send (scene[words[1]], words[2], words.Skip (3).ToArray ());
			break;
		case "hold":
			KeyCode key = System.Enum.Parse<KeyCode> (words[1], true);
			Engine.HeldKeys.Add (key);
			Engine.Run (Seconds (words[2]));
			Engine.HeldKeys.Remove (key);
			break;
		case "wait":
			Engine.Run (Seconds (words[1]));
			break;
		case "show":
			if (words.Length > 1) {
				ShowObject (scene[words[1]]);
			} else {
				Show ();
			}
			break;
		default:
			System.Console.WriteLine ("  commands: send OBJECT METHOD [ARG ...] | hold KEY SECONDS | wait SECONDS | show [OBJECT]");
			break;
		}
	}

	static float Seconds (string word) => float.Parse (word, CultureInfo.InvariantCulture);

	// A script's method with no argument or one goes through SendMessage, as the engine sends it;
	// more arguments, or a method of the object itself (SetActive), are called directly.
	static void Send (GameObject target, string method, string[] args)
	{
		const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour> ()) {
			MethodInfo m = script.GetType ().GetMethods (any).FirstOrDefault (x => x.Name == method && x.GetParameters ().Length == args.Length);
			if (m == null) {
				continue;
			}
			object[] values = Arguments (m, args);
			if (args.Length <= 1) {
				target.SendMessage (method, values.FirstOrDefault ());
			} else {
				m.Invoke (script, values);
			}
			return;
		}
		MethodInfo own = typeof (GameObject).GetMethods ().FirstOrDefault (x => x.Name == method && x.GetParameters ().Length == args.Length);
		if (own != null) {
			own.Invoke (target, Arguments (own, args));
		} else {
			target.SendMessage (method);
		}
	}

	static object[] Arguments (MethodInfo m, string[] args)
	{
		ParameterInfo[] parameters = m.GetParameters ();
		return args.Select ((word, i) => Argument (word, parameters[i].ParameterType)).ToArray ();
	}

	static object Argument (string word, System.Type type)
	{
		if (type == typeof (Collider)) {
			return scene[word].GetComponent<Collider> ();
		}
		if (type == typeof (Vector3)) {
			return scene[word].transform.position;
		}
		if (type.IsEnum) {
			return System.Enum.Parse (type, word, true);
		}
		return System.Convert.ChangeType (word, type, CultureInfo.InvariantCulture);
	}

	static void Show ()
	{
		System.Console.WriteLine ("  on: " + string.Join (", ", Engine.Objects.Where (go => go.transform.parent == scene.root.transform && go.activeInHierarchy).Select (go => go.name)));
		foreach (GameObject go in Engine.Objects.Where (go => go.activeInHierarchy && go.GetComponent<Text> () != null)) {
			System.Console.WriteLine ("  " + go.name + ": " + Quote (go.GetComponent<Text> ().text));
		}
		System.Console.WriteLine ("  saved: " + string.Join (", ", PlayerPrefs.All.Select (kv => kv.Key + "=" + kv.Value)));
	}

	static void ShowObject (GameObject go)
	{
		System.Console.WriteLine ("  " + go.name + ": " + (go.activeInHierarchy ? "active" : "inactive") + ", position " + go.transform.position + ", rotation " + go.transform.eulerAngles);
		foreach (Component c in go.GetComponents<Component> ().Where (c => !(c is Transform))) {
			// The component's own public fields and properties, not those every component has.
			string fields = string.Join (", ", c.GetType ().GetMembers (BindingFlags.Instance | BindingFlags.Public)
				.Where (m => (m is FieldInfo || m is PropertyInfo) && !m.DeclaringType.IsAssignableFrom (typeof (Behaviour)))
				.Select (m => m.Name + "=" + Format (m is FieldInfo f ? f.GetValue (c) : ((PropertyInfo)m).GetValue (c))));
			System.Console.WriteLine ("  " + c.GetType ().Name + (fields.Length > 0 ? ": " + fields : ""));
		}
	}

	static string Format (object value)
	{
		if (value is Object unityObject) {
			return unityObject == null ? "none" : unityObject.name;
		}
		if (value is string text) {
			return Quote (text);
		}
		if (value is IEnumerable list) {
			return "[" + string.Join (", ", list.Cast<object> ().Select (Format)) + "]";
		}
		return value == null ? "none" : System.Convert.ToString (value, CultureInfo.InvariantCulture);
	}

	static string Quote (string text) => "\"" + text.Replace ("\n", "\\n") + "\"";
}
