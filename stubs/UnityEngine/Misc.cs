// Stand-in for the Unity engine (Time, Input, PlayerPrefs, Application, Debug, Resources, WWW, attributes):
// not Unity's code; written from the game's callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
	public static class Time {
		internal static double now, unscaledNow;	// kept as double so that long runs do not drift
		internal static float delta;
		internal static int frame;
		static float scale = 1f;

		public static float time => (float)now;
		public static float deltaTime => delta;
		public static float unscaledTime => (float)unscaledNow;
		public static float timeScale { get => scale; set => scale = value < 0f ? 0f : value; }
	}

	/// <summary>
	/// Only None and Escape exist here, whereas Unity's KeyCode has a member for every key.
	/// </summary>
	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input {
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();
		/// <summary>
		/// True only in the frame after EngineLoop.PressKey queued the key, because no keyboard or
		/// other device is read.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
	}

	// Kept in memory; with EngineLoop.SaveFolder set, read from its file at Reset and written there by Save.
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> store = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) => store.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => store[key] = value;
		public static float GetFloat(string key, float defaultValue = 0f) => store.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static void SetFloat(string key, float value) => store[key] = value;
		public static string GetString(string key, string defaultValue = "") => store.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetString(string key, string value) => store[key] = value;
		public static bool HasKey(string key) => store.ContainsKey(key);
		public static void DeleteKey(string key) => store.Remove(key);
		public static void DeleteAll() => store.Clear();
		static string SavedFile => EngineLoop.SaveFolder == null ? null : Path.Combine(EngineLoop.SaveFolder, "PlayerPrefs.txt");

		/// <summary>
		/// Prefs reach the file only through this call. Unity also writes them when the application
		/// quits, but Quit here only sets a flag.
		/// </summary>
		public static void Save() {
			if (SavedFile == null)
				return;
			Directory.CreateDirectory(EngineLoop.SaveFolder);
			File.WriteAllLines(SavedFile, store.Select(p => p.Value.GetType().Name + "\t" + Uri.EscapeDataString(p.Key) + "\t"
				+ Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
		}

		internal static void Read() {
			if (SavedFile == null || !File.Exists(SavedFile))
				return;
			foreach (string[] p in File.ReadAllLines(SavedFile).Select(l => l.Split('\t')).Where(p => p.Length == 3)) {
				string value = Uri.UnescapeDataString(p[2]);
				store[Uri.UnescapeDataString(p[1])] = p[0] == "Int32" ? int.Parse(value, CultureInfo.InvariantCulture)
					: p[0] == "Single" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
			}
		}
	}

	public static class Application {
		static string dataPath;

		/// <summary>
		/// These are fixed values here: never the editor, always playing.
		/// </summary>
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static string identifier => "com.example.indiantraindrivesimulator";
		public static string productName => "Indian Train Drive Simulator";
		public static string companyName => "Example Games";
		public static string persistentDataPath => EngineLoop.SaveFolder ?? dataPath ?? (dataPath = Directory.CreateTempSubdirectory("persistent-").FullName);

		/// <summary>
		/// The address is only recorded here and is not opened in a browser.
		/// </summary>
		public static void OpenURL(string url) {
			EngineLoop.OpenedUrls.Add(url);
			EngineLoop.Device.Add("opened URL " + url);
		}

		/// <summary>
		/// Nothing stops running, and the host is left to read QuitRequested.
		/// </summary>
		public static void Quit() {
			EngineLoop.QuitRequested = true;
			EngineLoop.Device.Add("quit");
		}

		[Obsolete("Use SceneManager.LoadScene")]
		public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
	}

	// Printed only when EngineLoop.Verbose; errors are always kept in EngineLoop.Errors.
	public static class Debug {
		/// <summary>
		/// Log and LogWarning print nothing unless Verbose is set, whereas Unity always writes them
		/// to its log.
		/// </summary>
		public static void Log(object message) {
			if (EngineLoop.Verbose)
				Console.WriteLine(message);
		}
		public static void LogWarning(object message) {
			if (EngineLoop.Verbose)
				Console.Error.WriteLine("Warning: " + message);
		}
		public static void LogError(object message) {
			EngineLoop.Errors.Add(message?.ToString() ?? "Null");
			if (EngineLoop.Verbose)
				Console.Error.WriteLine("Error: " + message);
		}
	}

	// Files under EngineLoop.ResourcesPath, found by their path without extension.
	public static class Resources {
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object => Load(path) as T;
		public static Object Load(string path) {
			path = path.Replace('\\', '/');
			if (cache.TryGetValue(path, out Object hit) && hit)
				return hit;
			string root = EngineLoop.ResourcesPath;
			if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
				return null;
			foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)) {
				string relative = Path.GetRelativePath(root, file).Replace('\\', '/');
				string ext = Path.GetExtension(relative).ToLowerInvariant();
				if (ext == ".meta" || !string.Equals(relative.Substring(0, relative.Length - ext.Length), path, StringComparison.OrdinalIgnoreCase))
					continue;
				string name = Path.GetFileNameWithoutExtension(file);
				Object found;
				switch (ext) {
				case ".txt": case ".xml": case ".json": case ".bytes":
					found = new TextAsset(File.ReadAllText(file));
					break;
				case ".png": case ".jpg": case ".jpeg":
					found = Texture2D.FromBytes(File.ReadAllBytes(file));
					break;
				default:
					// Any other file, a prefab included, loads as an empty object that has only
					// its name, not the asset's contents as in Unity.
					found = EngineLoop.NewPrefab(name);
					break;
				}
				found.name = name;
				return cache[path] = found;
			}
			return null;
		}
	}

	// Reads file://, http:// and https:// addresses in the background; a coroutine yielding it waits for isDone.
	public class WWW {
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		volatile bool done;
		byte[] data;
		string failure;

		public WWW(string url) {
			this.url = url;
			_ = Fetch(url);	// a file:// read is done at once, an http(s) one in the background
		}

		async Task Fetch(string address) {
			try {
				var uri = new Uri(address);
				if (uri.IsFile) {
					data = File.ReadAllBytes(uri.LocalPath);
				} else if (uri.Scheme == "http" || uri.Scheme == "https") {
					using (HttpResponseMessage response = await http.GetAsync(uri)) {
						if (response.IsSuccessStatusCode)
							data = await response.Content.ReadAsByteArrayAsync();
						else
							failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				} else {
					failure = "Unsupported URL";
				}
			} catch (Exception e) {
				failure = e.Message;
			} finally {
				done = true;
			}
		}

		public string url { get; }
		public bool isDone => done;
		public string error => failure;
		public byte[] bytes => data ?? new byte[0];
		public string text => data == null ? "" : Encoding.UTF8.GetString(data);
		public Texture2D texture => Texture2D.FromBytes(data);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute {
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute {
		public readonly float height;
		public SpaceAttribute(float height) { this.height = height; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
