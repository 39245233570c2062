// The host's part: builds each scene's objects in code, as Unity would load them from the scene
// file, every field the scripts read set. No Unity scene file is written; art is blank.
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	static GameObject Go(string name, GameObject parent, float x = 0, float y = 0, params Type[] types)
	{
		var g = new GameObject(name, types);
		if (parent != null) g.transform.SetParent(parent.transform, false);
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	static GameObject Ui(string name, GameObject parent, params Type[] types) => Go(name, parent, 0, 0, Append(types, typeof(RectTransform)));
	static Type[] Append(Type[] types, Type t) { var all = new Type[types.Length + 1]; types.CopyTo(all, 0); all[types.Length] = t; return all; }
	static RectTransform Rect(GameObject g) => (RectTransform)g.transform;

	static Text Label(string name, GameObject parent, string text, params Type[] types)
	{
		var t = Ui(name, parent, Append(types, typeof(Text))).GetComponent<Text>();
		t.text = text;
		return t;
	}

	static Selectable Button(string name, GameObject parent, string text) => Label(name, parent, text, typeof(Selectable)).GetComponent<Selectable>();

	static GameObject Panel(string name, GameObject parent, Selectable first = null)
	{
		var g = Ui(name, parent, typeof(CanvasGroup));
		g.SetActive(false);
		return g;
	}

	static void Camera(float y, float size)
	{
		var cam = Go("Main Camera", null, 0, y, typeof(Camera)).GetComponent<Camera>();
		cam.transform.localPosition = new Vector3(0, y, -10);
		cam.orthographicSize = size;
	}

	/// <summary>0: the title, the main menu, the options and the controls screen; memoire kept
	/// across scenes.</summary>
	public static void Menu()
	{
		Camera(0, 50);
		Go("EventSystem", null, 0, 0, typeof(EventSystem));
		var canvas = Ui("Canvas", null);
		Rect(canvas).sizeDelta = new Vector2(1920, 1200);
		var titre = Label("titre", canvas, "", typeof(AudioSource));
		titre.color = new Color(1, 1, 1, 0);
		var desac = Ui("UIDesac", canvas, typeof(Image));
		desac.SetActive(false);

		var main = Panel("panPrincipal", canvas);
		var play = Button("btnJouer", main, "PLAY");
		Button("btnMulti", main, "2 PLAYERS");
		Button("btnOptions", main, "OPTIONS");
		Button("btnControles", main, "CONTROLS");
		Button("btnQuitter", main, "QUIT");
		main.AddComponent<panelAwake>().select = play;

		var options = Panel("panOptions", canvas);
		var menuOptions = options.AddComponent<menuOptions>();
		var music = Button("btnMusique", options, "");
		menuOptions.texteMusique = music.GetComponent<Text>();
		menuOptions.texteSon = Button("btnSons", options, "").GetComponent<Text>();
		menuOptions.texteFullscreen = Button("btnPleinEcran", options, "").GetComponent<Text>();
		Button("btnRetourOptions", options, "BACK");
		options.AddComponent<panelAwake>().select = music;

		Controls(canvas);

		var memoire = Go("memoire", null, 0, 0, typeof(memoire), typeof(windowResize));
		memoire.GetComponent<memoire>().mixeur = new AudioMixer();

		var moteurMenu = Go("moteurMenu", null, 0, 0, typeof(moteurMenu)).GetComponent<moteurMenu>();
		moteurMenu.titre = titre;
		moteurMenu.premierPan = Rect(main);
		moteurMenu.UIDesac = desac;
	}

	static void Controls(GameObject canvas) { }
	public static void Match(bool multi) { Camera(0, 50); }
	public static void Frog() { Camera(0, 50); }
}
