using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests share the engine's static state.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh on the example's scene, with an empty save folder, and
/// plays it as a player would: taps, triggers and collisions sent as the example sends them.
/// </summary>
public abstract class GameTest
{
	protected Scene scene;

	protected GameTest ()
	{
		Engine.Echo = false;
		Application.persistentDataPath = Path.Combine (Path.GetTempPath (), "parking-game-tests");
		if (Directory.Exists (Application.persistentDataPath)) {
			Directory.Delete (Application.persistentDataPath, true);
		}
		Restart ();
	}

	// A new start of the program: only what was saved is kept. The first frame runs, as in the
	// example, before anything is tapped.
	protected void Restart ()
	{
		Engine.Reset ();
		scene = new Scene ();
		Wait (Engine.FrameTime);
	}

	protected GameObject this[string name] => scene[name];
	protected T Get<T> (string name) where T : Component => scene.Get<T> (name);
	protected GameManager Game => Get<GameManager> ("GamePlay");
	protected bool On (string name) => scene[name].activeInHierarchy;
	protected string Text (string name) => Get<Text> (name).text;
	protected static int Saved (string key) => PlayerPrefs.GetInt (key, 0);
	protected static void Wait (float seconds) => Engine.Run (seconds);
	protected static int Printed (string text) => Engine.Output.Count (line => line.Contains (text));
	protected static int Toasts (string text) => Printed ("\"" + text + "\"), 0).show()");

	protected void Send (string target, string method, string other = null)
	{
		scene[target].SendMessage (method, other == null ? null : scene[other].GetComponent<Collider> ());
	}

	// Play, then continue: the furthest saved level is set up 0.5 s after the tap.
	protected void StartGame ()
	{
		Send ("Title", "OnClickPlay");
		Wait (0.3f);
		Send ("Selection", "OnClickContinueToGame");
		Wait (0.6f);
	}

	protected void Park (string detectors)
	{
		for (int a = 0; a < 3; a++) {
			Send (detectors + "-" + a, "OnTriggerStay", "Car");
		}
	}
}
