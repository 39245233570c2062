// The host: plays Unity's part. It registers the scenes in build order, starts the game in the
// scene named on the command line (menu by default), then reads commands, one a line, from
// standard input until it ends or the game quits. README.md lists the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each command line is handled to its end before the next is read. Engine.Run only returns after
/// its frames have run. So a "show" after "wait 1" sees the state after 50 frames of 0.02 s.
/// </summary>
public static class Program
{
	/// <summary>
	/// Joysticks by the number given in "pad N ...". Each is connected on the first command that
	/// names it. The table is emptied on every Start, so a restart connects fresh joysticks instead
	/// of reusing ones from the run before.
	/// </summary>
	static readonly Dictionary<int, Rewired.Joystick> pads = new Dictionary<int, Rewired.Joystick>();
	/// <summary>
	/// Engine.AddScene appends, and Engine.Reset does not clear the scene list. Registering only
	/// once keeps the build indices fixed: menu 0, jeu 1, multi 2, grenouille 3.
	/// </summary>
	static bool registered;

	public static int Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "menu");
		string line;
		// Stops at the end of input, or as soon as a command makes the game quit. Any remaining
		// lines are then left unread.
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			// Only input errors are reported and skipped. For example, "wait" with no number
			// throws IndexOutOfRangeException. Any other exception ends the program.
			try { Command(line); }
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("error: " + e.Message); }
		}
		return 0;
	}

	/// <summary>A new start of the game in the scene named.</summary>
	public static void Start(string scene)
	{
		if (!registered)
		{
			Engine.AddScene("menu", Scenes.Menu);
			Engine.AddScene("jeu", () => Scenes.Match(false));
			Engine.AddScene("multi", () => Scenes.Match(true));
			Engine.AddScene("grenouille", Scenes.Frog);
			registered = true;
		}
		pads.Clear();
		Engine.Reset();
		Engine.Load(scene);
	}

	/// <summary>
	/// Invariant culture, so "0.5" reads as one half whatever the machine's locale.
	/// </summary>
	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	public static void Command(string line)
	{
		// Repeated spaces give no empty words. A line that is blank or starts with "#" does
		// nothing.
		var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		switch (w[0])
		{
			case "wait": Engine.Run(Number(w[1])); break;
			// Every word after the command is joined back, so key names with spaces, such as "left
			// shift", reach Input as one name.
			case "down": Engine.KeyDown(string.Join(" ", w.Skip(1))); break;
			case "up": Engine.KeyUp(string.Join(" ", w.Skip(1))); break;
			case "pad":
				int n = int.Parse(w[1]);
				// "pad 1 button 0 down" presses button 0 of "Gamepad 1". Any fourth word other
				// than "button", such as "pad 1 axis 0 -1", sets an axis instead. Any button word
				// other than "down" releases the button.
				if (!pads.TryGetValue(n, out var pad)) pads[n] = pad = Rewired.Joystick.Connect("Gamepad " + n);
				if (w[2] == "button") pad.SetButton(int.Parse(w[3]), w[4] == "down");
				else pad.SetAxis(int.Parse(w[3]), Number(w[4]));
				break;
			case "click": Click(w[1], w[2], w.Length > 3 ? w[3] : null); break;
			case "resize": Engine.Resize(int.Parse(w[1]), int.Parse(w[2])); break;
			case "show": if (w.Length > 1) ShowObject(w[1]); else Show(); break;
			default: Console.WriteLine("unknown command: " + line); break;
		}
		// Printed once, after the command that set quit. The loop in Main then stops reading.
		if (Engine.quit) Console.WriteLine("quit");
	}

	/// <summary>An object by name (an active one unless a button's argument), or PARENT/N for the
	/// N-th child of PARENT.</summary>
	static GameObject Find(string path, bool includeInactive = false)
	{
		var parts = path.Split('/');
		// GameObject.Find sees only active objects. The inactive search scans every Transform and
		// takes the first object with that name, so duplicate names give whichever comes first.
		var g = (includeInactive ? UnityEngine.Object.FindObjectsOfType<Transform>(true).Select(t => t.gameObject).FirstOrDefault(o => o.name == parts[0]) : GameObject.Find(parts[0]))
			?? throw new ArgumentException("no object " + parts[0]);
		return parts.Length > 1 ? g.transform.GetChild(int.Parse(parts[1])).gameObject : g;
	}

	/// <summary>What a UI button does: calls the method on the object's component that has it.</summary>
	static void Click(string objectName, string method, string arg)
	{
		var g = Find(objectName);
		// The first component with a public method of that name handles the click; later
		// components are not tried.
		foreach (var c in g.GetComponents<MonoBehaviour>())
		{
			var m = c.GetType().GetMethod(method);
			if (m == null) continue;
			var p = m.GetParameters();
			// The argument word is converted to the parameter's type. A GameObject or Component
			// parameter is looked up by name, inactive objects included. Anything else goes
			// through Convert, so "2" becomes 2 for an int parameter.
			object value = p.Length == 0 ? null
				: p[0].ParameterType == typeof(GameObject) ? Find(arg, true)
				: typeof(Component).IsAssignableFrom(p[0].ParameterType) ? Find(arg, true).GetComponent(p[0].ParameterType)
				: Convert.ChangeType(arg, p[0].ParameterType, CultureInfo.InvariantCulture);
			var result = m.Invoke(c, p.Length == 0 ? null : new[] { value });
			// A returned IEnumerator is run as a coroutine on that component. Without this its
			// body would never execute.
			if (result is System.Collections.IEnumerator e) c.StartCoroutine(e);
			return;
		}
		throw new ArgumentException(objectName + " has no " + method);
	}

	static void Show()
	{
		Console.WriteLine("scene: " + Engine.sceneName);
		Console.WriteLine($"screen: {Screen.width} x {Screen.height} {(Screen.fullScreen ? "fullscreen" : "windowed")}");
		Console.WriteLine("timeScale: " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
		// No EventSystem exists until a scene builds one, so this guards against a null current.
		var selected = EventSystem.current ? EventSystem.current.currentSelectedGameObject : null;
		Console.WriteLine("selected: " + (selected ? selected.name : ""));
		// The mixer line appears only when a mixer is set and both volumes can be read.
		if (reglages.mixeur != null && reglages.mixeur.GetFloat("volMus", out float mus) && reglages.mixeur.GetFloat("volBruit", out float bruit))
			Console.WriteLine($"mixer: volMus={mus.ToString(CultureInfo.InvariantCulture)} volBruit={bruit.ToString(CultureInfo.InvariantCulture)}");
		// Newlines are escaped so that each text takes exactly one output line.
		foreach (var t in Texts()) Console.WriteLine(t.name + ": " + t.text.Replace("\n", "\\n"));
	}

	/// <summary>
	/// Disabled Text components are left out, as are those on inactive objects, which
	/// FindObjectsOfType skips by default.
	/// </summary>
	public static IEnumerable<Text> Texts() => UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled);

	static void ShowObject(string name)
	{
		var g = Find(name);
		var p = g.transform.position;
		// Each coordinate has at most two decimals, with no trailing zeros: 1.50 prints as 1.5 and
		// 2.00 as 2.
		string line = FormattableString.Invariant($"{name}: position ({p.x:0.##}, {p.y:0.##}, {p.z:0.##})");
		if (g.GetComponent<Rigidbody2D>() is Rigidbody2D rb) line += FormattableString.Invariant($" velocity ({rb.velocity.x:0.##}, {rb.velocity.y:0.##})");
		Console.WriteLine(line);
	}
}
