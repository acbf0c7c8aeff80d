// Stand-in for the Unity engine (assets and built-in components: textures, sprites, audio, animator,
// physics, camera, canvas, text meshes): not Unity's code; written from the game's callers.
using System.Collections.Generic;

namespace UnityEngine {
	public class TextAsset : Object {
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
		public override string ToString() => text;
	}

	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		// Size from a PNG or JPEG header; 1x1 for anything else.
		internal static Texture2D FromBytes(byte[] b) {
			int w = 1, h = 1;
			if (b != null && b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G') {
				w = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
				h = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
			} else if (b != null && b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8) {
				for (int i = 2; i + 8 < b.Length;) {
					if (b[i] != 0xFF) { i++; continue; }
					int marker = b[i + 1];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC) {
						h = b[i + 5] << 8 | b[i + 6];
						w = b[i + 7] << 8 | b[i + 8];
						break;
					}
					i += marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7) || marker == 0xFF ? 2 : 2 + (b[i + 2] << 8 | b[i + 3]);
				}
			}
			return new Texture2D(w, h);
		}
	}

	public class Sprite : Object {
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot };
	}

	public class Material : Object {
		public Texture mainTexture { get; set; }
	}

	public class Mesh : Object { }

	public class MeshRenderer : Component {
		Material mat;
		public Material material { get => mat ?? (mat = new Material()); set => mat = value; }
	}

	public class TextMesh : Component {
		public string text { get; set; } = "";
	}

	public class GUIText : Behaviour {
		public string text { get; set; } = "";
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		float vol = 1f;
		public AudioClip clip { get; set; }
		public float volume { get => vol; set => vol = value < 0f ? 0f : value > 1f ? 1f : value; }
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Only raises the flag. isPlaying never turns false on its own here, unlike Unity, where
		/// it clears once the clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class AudioListener : Behaviour {
		public static float volume { get; set; } = 1f;
	}

	// Only keeps the parameters, and the order they were last set in; a trigger stays set until ResetTrigger.
	public class Animator : Behaviour {
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly List<string> order = new List<string>();

		T Get<T>(string name) => parameters.TryGetValue(name, out object v) && v is T t ? t : default(T);
		void Set(string name, object value) {
			parameters[name] = value;
			order.Remove(name);
			order.Add(name);
		}
		public void SetBool(string name, bool value) => Set(name, value);
		public bool GetBool(string name) => Get<bool>(name);
		public void SetInteger(string name, int value) => Set(name, value);
		public int GetInteger(string name) => Get<int>(name);
		public void SetFloat(string name, float value) => Set(name, value);
		public float GetFloat(string name) => Get<float>(name);
		public void SetTrigger(string name) => Set(name, true);
		public void ResetTrigger(string name) => Set(name, false);
		// Not Unity: for the host, whether parameter a was last set after parameter b (or b never was).
		public bool SetAfter(string a, string b) => order.IndexOf(a) > order.IndexOf(b);
	}

	public class Collider : Component {
		public bool enabled { get; set; } = true;
	}

	public class MeshCollider : Collider { }

	public class Rigidbody : Component { }

	public class ConfigurableJoint : Component {
		public Rigidbody connectedBody { get; set; }
	}

	public static class Physics {
		/// <summary>
		/// Does nothing here; in Unity the two colliders stop colliding with each other, or collide
		/// again when ignore is false.
		/// </summary>
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true) { }
	}

	public class Camera : Behaviour {
		// The enabled camera on the first active object tagged "MainCamera".
		public static Camera main {
			get {
				foreach (GameObject go in EngineLoop.Live())
					if (go.tag == "MainCamera" && go.GetComponent<Camera>() is Camera cam && cam.enabled)
						return cam;
				return null;
			}
		}
	}

	public class Canvas : Behaviour { }
}
