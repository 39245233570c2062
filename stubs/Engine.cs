// Stand-in for Unity's player loop (Engine, not a Unity type: the hooks the host drives) and for
// Time, Application, Debug and UnityEngine.SceneManagement. A frame is 0.02 s of real time:
// Start, then FixedUpdate and the physics step (not while timeScale is 0), Update, coroutines and
// invokes, tweens, then the end of frame (destroys, a pending scene load).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Routine { public MonoBehaviour owner; public IEnumerator it; public float wakeAt; public int frame; public bool done; }
		internal class Invoke { public MonoBehaviour owner; public string method; public float next, rate; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<Invoke> invokes = new List<Invoke>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static bool loading;
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		internal static object pendingScene;
		internal static int sceneIndex;

		/// <summary>Where Debug.Log and the engine's own lines go.</summary>
		public static Action<string> Log = Console.WriteLine;
		/// <summary>Exceptions thrown by scripts: logged, and the frame goes on, as in Unity.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static bool quit { get; internal set; }
		public static string sceneName => scenes[sceneIndex].name;

		public static void AddScene(string name, Action build) => scenes.Add((name, build));

		/// <summary>A new start of the game: no objects, time at 0, PlayerPrefs read back from their file.</summary>
		public static void Reset()
		{
			objects.Clear(); routines.Clear(); invokes.Clear(); toDestroy.Clear(); Errors.Clear();
			pendingScene = null; quit = false;
			Time.Reset(); Screen.Reset(); Input.Reset(); PlayerPrefs.Load(); Physics2D.touching.Clear();
			DG.Tweening.DOTween.tweens.Clear(); Rewired.ReInput.Reset();
			UnityEngine.EventSystems.EventSystem.current = null;
		}

		/// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds the scene.</summary>
		public static void Load(object scene)
		{
			int index = scene is int i ? i : scenes.FindIndex(s => s.name == (string)scene);
			if (index < 0 || index >= scenes.Count) throw new ArgumentException("no scene " + scene);
			foreach (var g in objects.Where(g => !g.kept && !g.asset && g.transform.parent == null).ToList()) DestroyNow(g);
			sceneIndex = index;
			loading = true;
			try { scenes[index].build(); } finally { loading = false; }
			Log("scene: " + sceneName);
			foreach (var g in objects.ToList())
				if (!g.asset && g.activeInHierarchy) foreach (var c in g.components.ToList()) if (!c.awoken) Awaken(c);
		}

		/// <summary>Takes an object built by the host out of the scene, as a prefab asset.</summary>
		public static void MakeAsset(GameObject g)
		{
			g.asset = true;
			objects.Remove(g);
			foreach (Transform child in g.transform) MakeAsset(child.gameObject);
		}

		/// <summary>The keyboard: holds or releases a key by Unity's name for it.</summary>
		public static void KeyDown(string key) => Input.Press(Input.Parse(key));
		public static void KeyUp(string key) => Input.Release(Input.Parse(key));
		/// <summary>The window manager resizes the window.</summary>
		public static void Resize(int width, int height) => Screen.Resize(width, height);

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / 0.02f); n > 0 && !quit; n--) Frame();
		}

		public static void Frame()
		{
			Time.frameCount++;
			Time.realtimeSinceStartup += 0.02f;
			Time.time += Time.deltaTime;
			foreach (var b in Behaviours()) if (!b.started && Live(b)) { b.started = true; Send(b, "Start"); }
			if (Time.timeScale > 0)
			{
				foreach (var b in Behaviours()) if (b.started && Live(b)) Send(b, "FixedUpdate");
				Physics2D.Step();
			}
			foreach (var b in Behaviours()) if (b.started && Live(b)) Send(b, "Update");
			foreach (var r in routines.ToList())
				if (!r.done && r.frame != Time.frameCount && Time.time >= r.wakeAt - 1e-4f) Step(r);
			foreach (var v in invokes.ToList())
				if (invokes.Contains(v) && Time.time >= v.next - 1e-4f) { v.next += v.rate; Send(v.owner, v.method); }
			DG.Tweening.DOTween.Tick();
			foreach (var o in toDestroy.ToList()) DestroyNow(o);
			toDestroy.Clear();
			Input.EndFrame();
			Rewired.ReInput.EndFrame();
			if (pendingScene != null) { var s = pendingScene; pendingScene = null; Load(s); }
		}

		static IEnumerable<MonoBehaviour> Behaviours() =>
			objects.Where(g => !g.asset).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
		static bool Live(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

		internal static void Awaken(Component c)
		{
			c.awoken = true;
			Send(c, "Awake");
			if (c is Behaviour b && b.enabled) Send(c, "OnEnable");
		}

		internal static void ActiveChanged(GameObject g, bool nowActive)
		{
			if (loading || g.asset || !g.activeSelf) return;
			foreach (var c in g.components.ToList())
			{
				if (nowActive && !c.awoken) Awaken(c);
				else if (nowActive && c is Behaviour b && b.enabled) Send(c, "OnEnable");
				else if (!nowActive) Stop(c);
			}
			foreach (Transform child in g.transform) ActiveChanged(child.gameObject, nowActive);
		}

		static void Stop(Component c)
		{
			foreach (var r in routines.Where(r => r.owner == (object)c)) r.done = true;
			routines.RemoveAll(r => r.done);
			invokes.RemoveAll(v => v.owner == (object)c);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (Transform child in g.transform) DestroyNow(child.gameObject);
				g.transform.parent?.children.Remove(g.transform);
				objects.Remove(g);
				foreach (var c in g.components) { Stop(c); c.destroyed = true; }
			}
			else if (o is Component c)
			{
				Stop(c);
				c.gameObject.components.Remove(c);
			}
			o.destroyed = true;
		}

		/// <summary>Calls a message method found by name whatever its access, the most derived first;
		/// one that returns IEnumerator runs as a coroutine.</summary>
		internal static void Send(Component c, string name, params object[] args)
		{
			if (!(c is MonoBehaviour b)) return;
			var key = (c.GetType(), name);
			if (!messages.TryGetValue(key, out var m))
			{
				for (var t = c.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
				messages[key] = m;
			}
			if (m == null) return;
			try
			{
				var result = m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
				if (result is IEnumerator e) StartCoroutine(b, e);
			}
			catch (TargetInvocationException ex) { Error(ex.InnerException); }
		}

		static void Error(Exception ex)
		{
			Errors.Add(ex);
			Log(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator it)
		{
			var r = new Routine { owner = owner, it = it };
			routines.Add(r);
			Step(r);
			return new Coroutine();
		}

		static void Step(Routine r)
		{
			r.frame = Time.frameCount;
			bool more;
			try { more = r.it.MoveNext(); }
			catch (Exception ex) { Error(ex); more = false; }
			if (!more || r.done) { r.done = true; routines.Remove(r); return; }
			r.wakeAt = r.it.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		/// <summary>Copies the object with its children and components; references inside the copied
		/// hierarchy point at the copies.</summary>
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = (original as Component)?.gameObject ?? (GameObject)original;
			var map = new Dictionary<Object, Object>();
			var copy = Copy(source, null, map);
			foreach (var c in map.Values.OfType<Component>())
				for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						var v = f.GetValue(c);
						if (v is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
						else if (v is Array a && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
						{
							var na = (Array)a.Clone();
							for (int i = 0; i < na.Length; i++)
								if (na.GetValue(i) is Object e && map.TryGetValue(e, out var me)) na.SetValue(me, i);
							f.SetValue(c, na);
						}
					}
			copy.transform.position = position;
			copy.transform.localRotation = rotation;
			if (copy.activeInHierarchy) ActiveChanged(copy, true);
			return map[original];
		}

		static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = (GameObject)g.Clone();
			copy.name = parent == null ? g.name + "(Clone)" : g.name;
			copy.asset = copy.kept = false;
			copy.components = new List<Component>();
			map[g] = copy;
			objects.Add(copy);
			foreach (var c in g.components)
			{
				var k = (Component)c.Clone();
				k.awoken = k.started = false;
				k.gameObject = copy;
				copy.components.Add(k);
				map[c] = k;
			}
			copy.transform = (Transform)map[g.transform];
			copy.transform.children = new List<Transform>();
			Transform.Adopt(parent, copy.transform);
			foreach (var child in g.transform.children.ToList()) Copy(child.gameObject, copy.transform, map);
			return copy;
		}
	}

	public static class Time
	{
		public static float timeScale { get; set; } = 1;
		public static float deltaTime => 0.02f * timeScale;
		public static float fixedDeltaTime => 0.02f;
		/// <summary>Scaled time since the start.</summary>
		public static float time { get; internal set; }
		/// <summary>The frames' real time, not the wall clock, so every run is repeatable.</summary>
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		internal static void Reset() { timeScale = 1; time = realtimeSinceStartup = 0; frameCount = 0; }
	}

	public static class Application
	{
		/// <summary>Saves PlayerPrefs and ends the game.</summary>
		public static void Quit()
		{
			PlayerPrefs.Save();
			Engine.quit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Log(message?.ToString());
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
		public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
		public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
	}
}
