// Stand-in for the rest of Unity's engine API that the scripts call: time, input, saved prefs,
// application and scenes, logging, resources, and audio, animation and rendering as devices that
// keep what they are given (audio prints the clip it plays).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum CursorLockMode { None, Locked, Confined }
	public enum KeyCode { None, Escape }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent, Type requiredComponent2 = null, Type requiredComponent3 = null)
		{
			m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3;
		}
	}
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public sealed class HideInInspector : Attribute { }
	public sealed class SerializeField : Attribute { }

	internal static class Misc
	{
		internal static void Clear()
		{
			Cursor.visible = true; Cursor.lockState = CursorLockMode.None;
			QualitySettings.level = 3; AudioListener.volume = 1;
		}
	}

	public static class Time
	{
		public static float time, deltaTime = 0.02f, timeScale = 1;
		/// <summary>
		/// The step is fixed at 0.02 with no setter here, while Unity lets scripts change
		/// fixedDeltaTime.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public static class Input
	{
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static HashSet<string> pending = new HashSet<string>(), down = new HashSet<string>();
		internal static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		internal static void Clear() { axes.Clear(); pending.Clear(); down.Clear(); pendingKeys.Clear(); keysDown.Clear(); }
		internal static void BeginFrame()
		{
			down = pending; pending = new HashSet<string>();
			keysDown = pendingKeys; pendingKeys = new HashSet<KeyCode>();
		}
		internal static void EndFrame() { down.Clear(); keysDown.Clear(); }
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0; }
		/// <summary>
		/// This gives the same value as GetAxis, while Unity's raw value skips the axis smoothing.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
		/// <summary>
		/// This is true only in the frame the button went down, as with GetButtonDown, while
		/// Unity's GetButton stays true for every frame the button is held.
		/// </summary>
		public static bool GetButton(string buttonName) { return down.Contains(buttonName); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	/// <summary>Values kept in memory; the host may name a file they are read from and saved to.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;
		internal static void Clear() { values.Clear(); file = null; }

		/// <summary>Host side: reads the saved values of a text file (one "key\ttype\tvalue" a line) and saves there.</summary>
		public static void UseFile(string path)
		{
			file = path;
			if (!File.Exists(path)) return;
			foreach (var line in File.ReadAllLines(path))
			{
				var p = line.Split('\t');
				if (p.Length < 3) continue;
				values[p[0]] = p[1] == "i" ? int.Parse(p[2], CultureInfo.InvariantCulture)
					: p[1] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
			}
		}

		public static void Save()
		{
			if (file == null) return;
			File.WriteAllLines(file, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t"
				+ Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
		}
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
	}

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get { return Host.loadedLevel; } }
		public static void LoadLevel(string name) { Host.loads.Add((name, false)); }
		public static void LoadLevelAdditive(string name) { Host.loads.Add((name, true)); }
		public static bool CanStreamedLevelBeLoaded(string levelName) { return Host.HasScene(levelName); }
		public static void Quit() { Debug.Log("Application.Quit"); Host.quit = true; }
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class Debug
	{
		public static void Log(object message, Object context = null) { Console.WriteLine(message); }
		public static void LogWarning(object message, Object context = null) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message, Object context = null) { Console.WriteLine("Error: " + message); }
	}

	public static class Cursor
	{
		public static bool visible = true;
		public static CursorLockMode lockState;
	}

	/// <summary>The player keeps its screen mode between runs, in the saved values as Unity does.</summary>
	public static class Screen
	{
		public static bool fullScreen
		{
			get { return PlayerPrefs.GetInt("Screenmanager Is Fullscreen mode") == 1; }
			set { PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", value ? 1 : 0); }
		}
	}

	public static class QualitySettings
	{
		internal static int level = 3;
		public static readonly string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = Mathf.Clamp(index, 0, names.Length - 1); }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	/// <summary>Reads the game's Resources folder (copied beside the program).</summary>
	public static class Resources
	{
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static Object Load(string path, Type systemTypeInstance)
		{
			var dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
			var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			if (systemTypeInstance == typeof(TextAsset)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			// Any type other than TextAsset or AudioClip gives null here, though Unity loads other
			// asset types too.
			if (systemTypeInstance != typeof(AudioClip)) return null;
			// A WAV file's length: data bytes over bytes per second (header fields at 28 and 40).
			var b = File.ReadAllBytes(file);
			float len = b.Length > 44 ? BitConverter.ToInt32(b, 40) / (float)BitConverter.ToInt32(b, 28) : 0;
			return new AudioClip { name = Path.GetFileName(path), length = len };
		}
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = lengthSamples / (float)frequency };
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool playOnAwake = true;
		float _end = -1;
		public bool isPlaying { get { return clip && isActiveAndEnabled && Time.time < _end; } }
		public void Play()
		{
			if (!clip || !isActiveAndEnabled) return;
			_end = Time.time + clip.length;
			Debug.Log("Play audio: " + clip.name);
		}
		/// <summary>
		/// This only logs the clip, while Unity creates a temporary object that plays it at the
		/// position.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			if (clip) Debug.Log("Play audio: " + clip.name);
		}
	}

	public class RuntimeAnimatorController : Object { }
	public class AnimationClip : Object { }

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly Dictionary<int, float> weights = new Dictionary<int, float>();
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		/// <summary>
		/// The trigger stays true until something sets it otherwise, while Unity clears a trigger
		/// once a transition uses it.
		/// </summary>
		public void SetTrigger(string name) { parameters[name] = true; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) && v is float f ? f : 0; }
		public void SetLayerWeight(int layerIndex, float weight) { weights[layerIndex] = weight; }
		public float GetLayerWeight(int layerIndex) { return weights.TryGetValue(layerIndex, out var w) ? w : 0; }
	}

	public class Animation : Behaviour
	{
		string _playing;
		/// <summary>
		/// This always returns true and never finishes, so IsPlaying stays true for the last name
		/// given, while Unity returns false for a clip the component lacks and stops when a clip
		/// ends.
		/// </summary>
		public bool Play(string animation) { _playing = animation; return true; }
		public bool IsPlaying(string name) { return _playing == name; }
	}

	public class Mesh : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Material() { }
		public Material(Material source) { name = source.name; foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value; }
		public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out var v) ? v : Vector2.zero; }
		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		Material _own;
		/// <summary>Gives this renderer its own copy of the shared material on first use.</summary>
		public Material material
		{
			get { if (_own == null) _own = sharedMaterial = new Material(sharedMaterial ?? new Material()); return _own; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		/// <summary>
		/// This logs the event instead of sending it, and returns nothing where Unity returns an
		/// AnalyticsResult.
		/// </summary>
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Debug.Log("Analytics: " + customEventName + " " + string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value)));
		}
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Unity's scene API; the scripts only import the namespace and load through Application.</summary>
	public static class SceneManager { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
