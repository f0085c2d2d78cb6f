// Stand-in for Unity's assets and simple components (UnityEngine, UnityEngine.UI), not the engine's
// own: nothing is drawn or heard. Animator keeps the state it was told to play; AudioSource prints
// what it plays; textures, materials, sprites and clips are named placeholders. Only what the game's
// scripts and the example call.
namespace UnityEngine
{
	public class Texture : Object { public float mipMapBias; }
	public class Material : Object { public Texture mainTexture; }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class Renderer : Component { public Material material; }
	public class MeshRenderer : Renderer { }
	public class Collider : Component { public bool enabled = true; }

	public class Animator : Behaviour
	{
		/// <summary>Stand-in only: the state last played.</summary>
		public string state { get; private set; }
		public void Play(string stateName) => state = stateName;
	}

	public class AudioSource : Behaviour
	{
		float sourceVolume = 1f;
		public AudioClip clip;
		// Clamped to 0 to 1, as Unity does.
		public float volume { get => sourceVolume; set => sourceVolume = value < 0f ? 0f : value > 1f ? 1f : value; }
		public void Play() => Engine.Print("Sound: " + name + " plays " + (clip is null ? "nothing" : clip.name));
	}
}

namespace UnityEngine.UI
{
	public class Text : Component { public string text = ""; }
	public class Image : Component { public Sprite sprite; }
	public class Button : Component { }
}

// The scripts only name these namespaces.
namespace UnityEngine.SceneManagement { public static class SceneManager { } }
namespace UnityEngine.Rendering { public static class GraphicsSettings { } }
