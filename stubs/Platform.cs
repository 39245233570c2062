// Stand-in for UnityEngine's Screen, Camera, Input (keyboard and Input Manager), PlayerPrefs,
// audio (AudioSource, AudioClip, UnityEngine.Audio.AudioMixer) and drawing components
// (Renderer, SpriteRenderer, Sprite, Animator, CanvasGroup). No sound is made, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public struct Resolution { public int width, height; }

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen { get; private set; }
		/// <summary>The desktop: a fixed size, the stand-in's device.</summary>
		public static Resolution currentResolution => new Resolution { width = 1920, height = 1200 };
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// The new size takes effect at once here; Unity applies SetResolution when the current
			// frame ends.
			Screen.width = width; Screen.height = height; fullScreen = fullscreen;
		}
		internal static void Reset() => SetResolution(960, 600, false);
		/// <summary>What a window manager does to the window.</summary>
		internal static void Resize(int width, int height) { Screen.width = width; Screen.height = height; }
	}

	/// <summary>Orthographic only.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		/// <summary>
		/// This is the first enabled camera on an active object; Unity picks the camera tagged
		/// MainCamera.
		/// </summary>
		public static Camera main => Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
		float aspect => Screen.width / (float)Screen.height;

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			// The camera's rotation is ignored, and the z returned is the given z as it stands;
			// Unity adds the camera's own z.
			return new Vector3(c.x + (p.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (p.y - 0.5f) * 2 * orthographicSize, p.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl,
	}

	/// <summary>The keyboard the host presses keys on, and the Input Manager's axes and buttons
	/// from the input settings.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode> {
			["up"] = KeyCode.UpArrow, ["down"] = KeyCode.DownArrow, ["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow,
			["return"] = KeyCode.Return, ["enter"] = KeyCode.Return, ["escape"] = KeyCode.Escape, ["space"] = KeyCode.Space,
			["tab"] = KeyCode.Tab, ["backspace"] = KeyCode.Backspace,
			["left shift"] = KeyCode.LeftShift, ["right shift"] = KeyCode.RightShift,
			["left ctrl"] = KeyCode.LeftControl, ["right ctrl"] = KeyCode.RightControl,
		};

		/// <summary>Unity's key names: "space", "left", "a", "1", "right ctrl", ...</summary>
		internal static KeyCode Parse(string name)
		{
			name = name.ToLowerInvariant();
			if (names.TryGetValue(name, out var k)) return k;
			if (name.Length == 1 && char.IsLetter(name[0])) return KeyCode.A + (name[0] - 'a');
			if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
			throw new ArgumentException("unknown key " + name);
		}

		internal static void Press(KeyCode k) { if (held.Add(k)) down.Add(k); }
		internal static void Release(KeyCode k) => held.Remove(k);
		internal static IEnumerable<KeyCode> Held => held;
		internal static IEnumerable<KeyCode> Down => down;
		internal static void EndFrame() => down.Clear();
		internal static void Reset() { held.Clear(); down.Clear(); }

		public static bool GetKey(string name) => held.Contains(Parse(name));
		public static bool GetKey(KeyCode key) => held.Contains(key);

		static InputSettings.Axis Axis(string name) =>
			InputSettings.Current.axes.FirstOrDefault(a => a.name == name) ?? throw new ArgumentException("Input Axis " + name + " is not setup.");
		static bool Any(string[] keys) => keys != null && keys.Any(GetKey);

		public static float GetAxis(string axisName)
		{
			var a = Axis(axisName);
			// The result is only -1, 0 or 1 at once, like GetAxisRaw; Unity's GetAxis eases toward
			// these values.
			return (Any(a.positive) ? 1 : 0) - (Any(a.negative) ? 1 : 0);
		}

		public static bool GetButton(string buttonName) => Any(Axis(buttonName).positive);
		public static bool GetButtonDown(string buttonName) => Axis(buttonName).positive?.Any(k => down.Contains(Parse(k))) ?? false;
	}

	/// <summary>The game's input settings (src/inputSettings.json): what Unity keeps in the Rewired
	/// Input Manager and in the Input Manager.</summary>
	internal class InputSettings
	{
		public class Action { public int id { get; set; } public string name { get; set; } public string type { get; set; } public string descriptiveName { get; set; } public string positiveDescriptiveName { get; set; } public string negativeDescriptiveName { get; set; } public bool userAssignable { get; set; } }
		public class Binding { public int action { get; set; } public string key { get; set; } public string pole { get; set; } }
		public class Player { public int id { get; set; } public int keyboardLayout { get; set; } public List<Binding> keyboard { get; set; } }
		public class Axis { public string name { get; set; } public string[] positive { get; set; } public string[] negative { get; set; } }
		public List<Action> actions { get; set; }
		public List<Player> players { get; set; }
		public List<Axis> axes { get; set; }

		static InputSettings current;
		public static InputSettings Current => current ??= JsonSerializer.Deserialize<InputSettings>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "inputSettings.json")));
	}

	/// <summary>Kept in PlayerPrefs.json in the working folder, written by Save.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string FilePath => Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.json");

		internal static void Load() =>
			values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
		public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void SetInt(string key, int value) => values[key] = value.ToString(CultureInfo.InvariantCulture);
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;
		public static void SetString(string key, string value) => values[key] = value;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) ? v : defaultValue;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying { get; private set; }
		internal readonly List<AudioClip> oneShots = new List<AudioClip>();
		/// <summary>
		/// isPlaying stays true until Stop or Pause; Unity clears it when a non-looping clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Pause() => isPlaying = false;
		/// <summary>
		/// volumeScale is ignored, and the clip is only recorded in oneShots.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) => oneShots.Add(clip);
	}

	public class Renderer : Component { public bool enabled = true; }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
	}

	/// <summary>Missing art is a blank Sprite.</summary>
	public class Sprite : Object { }
	public class Animator : Behaviour { }
	public class CanvasGroup : Component { public bool interactable = true; }
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		/// <summary>
		/// Any name is accepted and true is returned; Unity returns false for a parameter the mixer
		/// does not expose.
		/// </summary>
		public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
		public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
	}
}
