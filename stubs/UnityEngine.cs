// Stand-in for the Unity engine's core (UnityEngine), not the engine itself: game objects, components
// and the messages Unity sends them (Awake, OnEnable, Start, Update, LateUpdate, OnDisable,
// SendMessage), Invoke and coroutines on a fixed 0.02 s frame clock, and the host's loop (Engine).
// Only what the game's scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideAndDontSave = 61 }

	/// <summary>
	/// Unity numbers KeyCode.A as 97 and KeyCode.D as 100, but this stub numbers them 0 and 1.
	/// </summary>
	public enum KeyCode { A, D }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	public class Object
	{
		internal bool destroyed;
		string objectName = "";
		public virtual string name { get => objectName; set => objectName = value; }
		public HideFlags hideFlags;

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		// Active objects only, in the order they were made.
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T found) return found;
			return null;
		}

		/// <summary>
		/// Unity removes a component passed here and destroys objects at the end of the frame,
		/// calling OnDestroy. This stub ignores anything but a GameObject and destroys it at once,
		/// sending OnDisable but no OnDestroy.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go) Engine.DestroyObject(go);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf => active;

		public bool activeInHierarchy =>
			active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value || destroyed) return;
			active = value;
			if (value) Engine.EnableTree(this); else Engine.DisableTree(this);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b && activeInHierarchy) Engine.EnableBehaviour(b);
			return c;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

		public bool CompareTag(string value) => tag == value;

		public static GameObject[] FindGameObjectsWithTag(string value) =>
			Engine.objects.Where(go => go.activeInHierarchy && go.tag == value).ToArray();

		// Calls the named method (private ones too) on every script of an active object.
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				{
					MethodInfo m = Engine.FindMethod(b.GetType(), methodName, true);
					if (m == null) continue;
					received = true;
					Engine.Call(b, m, m.GetParameters().Length == 0 ? null : new[] { value });
				}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public bool CompareTag(string value) => gameObject.CompareTag(value);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		public T GetComponentInParent<T>() where T : Component
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return null;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Unity calls OnDisable and OnEnable when enabled changes, but here it is a plain field.
		/// Only EnableBehaviour reads it, and setting it to false does not disable a live script.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;

		public static void print(object message) => Debug.Log(message);

		// Fires after the delay even when the object has been deactivated since.
		public void Invoke(string methodName, float time)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, false);
			if (m == null) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
			else Engine.invokes.Add(new Engine.Invocation { owner = this, method = m, due = Engine.time + time, order = Engine.order++ });
		}

		public void CancelInvoke() => Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = this, routine = routine };
			Engine.routines.Add(co);
			Engine.Advance(co);
			return co;
		}

		public void StopAllCoroutines() => Engine.StopCoroutines(this);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int wakeFrame = -1;
		internal double wakeTime = -1;
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		/// <summary>
		/// Unity's deltaTime is the measured length of each frame, but this stub always gives the
		/// fixed 0.02 s, so 50 frames make one second.
		/// </summary>
		public static float deltaTime => Engine.FrameTime;
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) => Engine.HeldKeys.Contains(key);
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print("Log: " + message);
		public static void LogWarning(object message) => Engine.Print("Warning: " + message);
		public static void LogError(object message) => Engine.Print("Error: " + message);
	}

	/// <summary>
	/// The host's side of the stand-in: the objects alive, the frame loop and what the game prints.
	/// </summary>
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		internal sealed class Invocation { internal MonoBehaviour owner; internal MethodInfo method; internal double due; internal long order; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		static List<Action> nextFrame = new List<Action>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		internal static long order;
		static int frame;

		/// <summary>Every line the game printed since the last Reset, each with its game time.</summary>
		public static readonly List<string> Output = new List<string>();
		public static readonly HashSet<KeyCode> HeldKeys = new HashSet<KeyCode>();
		public static bool Echo = true;
		public static double time => frame * 0.02;
		public static IReadOnlyList<GameObject> Objects => objects.ToArray();

		public static void Print(string line)
		{
			line = "[" + time.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "] " + line;
			Output.Add(line);
			if (Echo) Console.WriteLine(line);
		}

		/// <summary>Runs frames for that many seconds of game time.</summary>
		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / FrameTime); n > 0; n--) Step();
		}

		/// <summary>Unloads everything, as a new start of the program: objects, timers, unsaved prefs.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent is null) DestroyObject(go);
			objects.Clear(); invokes.Clear(); routines.Clear(); nextFrame.Clear();
			Output.Clear(); HeldKeys.Clear();
			frame = 0;
			PlayerPrefs.Forget();
			ChartboostSDK.Chartboost.Forget();
			Advertisements.Advertisement.Forget();
			RCC_Settings.Forget();
		}

		/// <summary>Runs the action at the next frame, as an answer from a network would come.</summary>
		internal static void Later(Action action) => nextFrame.Add(action);

		static void Step()
		{
			frame++;
			MonoBehaviour[] live = objects.Where(go => go.activeInHierarchy)
				.SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.live).ToArray();
			foreach (MonoBehaviour b in live)
				if (b.live && !b.started) { b.started = true; Send(b, "Start"); }
			foreach (MonoBehaviour b in live)
				if (b.live) Send(b, "Update");

			Invocation[] due = invokes.Where(i => i.due <= time + 1e-9).OrderBy(i => i.due).ThenBy(i => i.order).ToArray();
			foreach (Invocation i in due)
			{
				if (!invokes.Remove(i)) continue;
				if (!i.owner.destroyed) Call(i.owner, i.method, null);
			}

			foreach (Coroutine co in routines.ToArray())
			{
				bool wake = (co.wakeFrame >= 0 && frame >= co.wakeFrame)
					|| (co.wakeTime >= 0 && time >= co.wakeTime - 1e-9);
				if (wake && !co.done) Advance(co);
			}

			List<Action> answers = nextFrame;
			nextFrame = new List<Action>();
			foreach (Action a in answers) a();

			foreach (MonoBehaviour b in live)
				if (b.live) Send(b, "LateUpdate");
		}

		internal static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (co.done) return;
			co.wakeFrame = -1; co.wakeTime = -1;
			if (!more) { co.done = true; routines.Remove(co); return; }
			// Unity makes a coroutine that yields another coroutine or an IEnumerator wait for it
			// to finish. Here any value but WaitForSeconds, null included, resumes the routine on
			// the next frame.
			switch (co.routine.Current)
			{
				case WaitForSeconds w: co.wakeTime = time + w.seconds; break;
				default: co.wakeFrame = frame + 1; break;
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in routines.Where(c => ReferenceEquals(c.owner, owner)).ToArray())
			{
				co.done = true;
				routines.Remove(co);
			}
		}

		// Awake the first time an object is active in the hierarchy, then OnEnable; parents first.
		internal static void EnableTree(GameObject go)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
				if (go.activeInHierarchy && !b.destroyed) EnableBehaviour(b);
			foreach (Transform child in go.transform.children.ToArray())
				if (go.activeInHierarchy) EnableTree(child.gameObject);
		}

		internal static void EnableBehaviour(MonoBehaviour b)
		{
			if (b.live || !b.enabled) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
				if (!b.gameObject.activeInHierarchy || b.destroyed || b.live) return;
			}
			b.live = true;
			Send(b, "OnEnable");
		}

		internal static void DisableTree(GameObject go)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
				if (!go.activeInHierarchy) DisableBehaviour(b);
			foreach (Transform child in go.transform.children.ToArray())
				DisableTree(child.gameObject);
		}

		internal static void DisableBehaviour(MonoBehaviour b)
		{
			if (!b.live) return;
			b.live = false;
			StopCoroutines(b);
			Send(b, "OnDisable");
		}

		internal static void DestroyObject(GameObject go)
		{
			if (go.destroyed) return;
			go.active = false;
			DisableTree(go);
			foreach (Transform child in go.transform.children.ToArray()) DestroyObject(child.gameObject);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			go.transform.Detach();
			objects.Remove(go);
		}

		internal static MethodInfo FindMethod(Type type, string name, bool oneArgument)
		{
			if (methods.TryGetValue((type, name, oneArgument), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= (oneArgument ? 1 : 0));
			return methods[(type, name, oneArgument)] = found;
		}

		static void Send(MonoBehaviour b, string message)
		{
			MethodInfo m = FindMethod(b.GetType(), message, false);
			if (m != null) Call(b, m, null);
		}

		// As in Unity, an exception in a script is logged and the frame goes on.
		internal static void Call(object target, MethodInfo m, object[] args)
		{
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		static void Report(Exception e)
		{
			string at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
			Print("Exception: " + e.GetType().Name + ": " + e.Message + " " + at);
		}
	}
}
