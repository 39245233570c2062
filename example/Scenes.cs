// The host's part: builds each scene's objects in code, as Unity would load them from the scene
// file, every field the scripts read set. No Unity scene file is written; art is blank.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// The position is local to the parent, because SetParent with false keeps local values. With
	/// no parent it is the world position. z is always 0 here.
	/// </summary>
	static GameObject Go(string name, GameObject parent, float x = 0, float y = 0, params Type[] types)
	{
		var g = new GameObject(name, types);
		if (parent != null) g.transform.SetParent(parent.transform, false);
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	/// <summary>
	/// The RectTransform is added so that Rect's cast succeeds. Rect throws InvalidCastException
	/// for objects built with Go alone.
	/// </summary>
	static GameObject Ui(string name, GameObject parent, params Type[] types) => Go(name, parent, 0, 0, types.Append(typeof(RectTransform)).ToArray());
	static RectTransform Rect(GameObject g) => (RectTransform)g.transform;

	static Text Label(string name, GameObject parent, string text, params Type[] types)
	{
		var t = Ui(name, parent, types.Append(typeof(Text)).ToArray()).GetComponent<Text>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// The Selectable sits on the label's own object. GetComponent&lt;Text&gt;() on a button
	/// therefore returns the text it shows, which is how menuOptions gets its three texts.
	/// </summary>
	static Selectable Button(string name, GameObject parent, string text) => Label(name, parent, text, typeof(Selectable)).GetComponent<Selectable>();

	/// <summary>
	/// Panels start inactive. Engine.Load awakens only active objects, so a panel's components get
	/// Awake and OnEnable when it is first shown.
	/// </summary>
	static GameObject Panel(string name, GameObject parent)
	{
		var g = Ui(name, parent, typeof(CanvasGroup));
		g.SetActive(false);
		return g;
	}

	static void Camera(float y, float size)
	{
		var cam = Go("Main Camera", null, 0, y, typeof(Camera)).GetComponent<Camera>();
		// Go placed the camera at z 0. It is moved back to z -10 so the scene at z 0 is in front
		// of it. An orthographic size of 50 shows 50 units above and below y.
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
		// 1920 by 1200 is the canvas size. The controls screen places player 2's buttons 960 to
		// the right of player 1's, one half-width over.
		Rect(canvas).sizeDelta = new Vector2(1920, 1200);
		var titre = Label("titre", canvas, "", typeof(AudioSource));
		// The title starts fully transparent.
		titre.color = new Color(1, 1, 1, 0);
		var desac = Ui("UIDesac", canvas, typeof(Image));
		desac.SetActive(false);

		var main = Panel("panPrincipal", canvas);
		var play = Button("btnJouer", main, "PLAY");
		Button("btnMulti", main, "2 PLAYERS");
		Button("btnOptions", main, "OPTIONS");
		Button("btnControles", main, "CONTROLS");
		Button("btnQuitter", main, "QUIT");
		// panelAwake is given the PLAY button as the one to select.
		main.AddComponent<panelAwake>().select = play;

		var options = Panel("panOptions", canvas);
		var menuOptions = options.AddComponent<menuOptions>();
		var music = Button("btnMusique", options, "");
		menuOptions.texteMusique = music.GetComponent<Text>();
		menuOptions.texteSon = Button("btnSons", options, "").GetComponent<Text>();
		menuOptions.texteFullscreen = Button("btnPleinEcran", options, "").GetComponent<Text>();
		Button("btnRetourOptions", options, "BACK");
		options.AddComponent<panelAwake>().select = music;

		// The only object here that carries memoire and windowResize together. Engine.Load keeps
		// objects marked by DontDestroyOnLoad.
		var memoire = Go("memoire", null, 0, 0, typeof(memoire), typeof(windowResize));
		memoire.GetComponent<memoire>().mixeur = new AudioMixer();

		var moteurMenu = Go("moteurMenu", null, 0, 0, typeof(moteurMenu)).GetComponent<moteurMenu>();
		moteurMenu.titre = titre;
		moteurMenu.premierPan = Rect(main);
		moteurMenu.UIDesac = desac;
		Controls(canvas, moteurMenu);
	}

	/// <summary>The controls screen: a bindings list for each player, the binding row that the
	/// lists copy, the rebinding panel (getKeyPanel) and the gamepad assignment panel.</summary>
	static void Controls(GameObject canvas, moteurMenu moteurMenu)
	{
		var panel = Panel("panControles", canvas);
		var general = panel.GetComponent<CanvasGroup>();

		// The row is built without a parent and made an asset at once. It is then out of the scene
		// list, so it gets no Start or Update. Each panneauMapping copies it with Instantiate, and
		// the copies' keyBind fields point at the copies' own children.
		var row = Ui("ligne", null, typeof(Selectable), typeof(keyBind));
		var keyBind = row.GetComponent<keyBind>();
		keyBind.bouton = row.GetComponent<Selectable>();
		keyBind.description = Label("description", row, "");
		keyBind.keyDescription = Label("touche", row, "");
		Engine.MakeAsset(row);

		Selectable first = null;
		foreach (int id in new[] { 0, 1 })
		{
			string j = "J" + (id + 1);
			// The loop builds one bindings list for player 1 (id 0) and one for player 2 (id 1),
			// each with its own layout number.
			var mapping = Go("mapping" + j, panel, 0, 0, typeof(panneauMapping)).GetComponent<panneauMapping>();
			mapping.UIPrefab = row;
			mapping.type = Rewired.ControllerType.Keyboard;
			mapping.playerID = id;
			mapping.layout = id;
			mapping.conteneur = Ui("liste" + j, panel).transform;
			mapping.cadreSelection = Rect(Ui("cadre" + j, panel, typeof(Image)));
			mapping.boutonClavier = Rect(Button("btnClavier" + j, panel, "KEYBOARD").gameObject);
			// Player 1's buttons sit at (-100, 300) and (100, 300). Player 2's sit at (860, 300)
			// and (1060, 300).
			mapping.boutonClavier.anchoredPosition = new Vector2(-100 + 960 * id, 300);
			mapping.boutonGamepad = Rect(Button("btnGamepad" + j, panel, "GAMEPAD").gameObject);
			mapping.boutonGamepad.anchoredPosition = new Vector2(100 + 960 * id, 300);
			// The selection frame starts over the keyboard button, matching the Keyboard type set
			// above.
			mapping.cadreSelection.anchoredPosition = mapping.boutonClavier.anchoredPosition;
			mapping.panneauForce = Ui("guide" + j, panel);
			mapping.panneauInstru = Label("instru" + j, mapping.panneauForce, "");
			mapping.panneauFooter = Label("footer" + j, mapping.panneauForce, "");
			mapping.panneauForce.SetActive(false);
			mapping.general = general;
			mapping.infoGamepad = Label("gamepad" + j, panel, "");
			mapping.listePanneau = new string[0];
			// Only the first pass sets this, so the panel opens on player 1's KEYBOARD button.
			first = first ?? mapping.boutonClavier.GetComponent<Selectable>();
		}
		Button("btnRetourControles", panel, "BACK");
		panel.AddComponent<panelAwake>().select = first;

		// Both waiting panels share the controls screen's CanvasGroup. Each starts hidden under
		// its own object.
		var waitForKey = Go("getKeyPanel", panel, 0, 0, typeof(waitForKey)).GetComponent<waitForKey>();
		waitForKey.panneau = Ui("attenteTouche", panel);
		waitForKey.instructionsTexte = Label("instruTouche", waitForKey.panneau, "");
		waitForKey.decompteTexte = Label("decompteTouche", waitForKey.panneau, "");
		waitForKey.panneau.SetActive(false);
		waitForKey.general = general;

		var waitInstru = Go("attenteGamepad", panel, 0, 0, typeof(waitInstru)).GetComponent<waitInstru>();
		waitInstru.panneau = Ui("attenteManette", panel);
		waitInstru.instructionsTexte = Label("instruManette", waitInstru.panneau, "");
		waitInstru.decompteTexte = Label("decompteManette", waitInstru.panneau, "");
		waitInstru.panneau.SetActive(false);
		waitInstru.general = general;
		waitInstru.moteur = moteurMenu;
	}

	/// <summary>Sets public fields by name: joueur, joueurMulti and ennemi share theirs.</summary>
	static void Set(object o, params (string name, object value)[] fields)
	{
		// Type.GetField finds only public instance fields. A misspelled name gives null and a
		// NullReferenceException here, rather than a silently unset field.
		foreach (var f in fields) o.GetType().GetField(f.name).SetValue(o, f.value);
	}

	static Sprite[] Sprites(int n) { var s = new Sprite[n]; for (int i = 0; i < n; i++) s[i] = new Sprite(); return s; }

	/// <summary>A giraffe: a hovering body with four legs (base, knee with its springs, foot on the
	/// ground), its kick target and rest point, a head that kicks, feet and hat sprites.</summary>
	static T Giraffe<T>(string name, float x, Rigidbody2D balle, out SpriteRenderer[] pieds, out SpriteRenderer addon) where T : MonoBehaviour
	{
		// The body hovers at y 40 with no gravity.
		var body = Go(name, null, x, 40, typeof(Rigidbody2D), typeof(BoxCollider2D));
		body.GetComponent<Rigidbody2D>().gravityScale = 0;
		body.GetComponent<BoxCollider2D>().size = new Vector2(8, 8);
		// Both targets sit 16 above the body, at world y 56. The head starts at the same height,
		// right on them.
		var cibleKick = Go("cibleKick" + name, body, 0, 16);
		var cibleNorm = Go("cibleNorm" + name, body, 0, 16);
		// The head has no parent, so its position is in world coordinates.
		var head = Go("tete" + name, null, x, 56, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(kick));
		head.GetComponent<Rigidbody2D>().gravityScale = 0;
		head.GetComponent<CircleCollider2D>().radius = 4;
		var kick = head.GetComponent<kick>();
		kick.rb2D = head.GetComponent<Rigidbody2D>();
		kick.objKick = cibleKick.transform;
		var legs = new classJambe[4];
		for (int i = 0; i < 4; i++)
		{
			// The four legs are spread at x offsets -6, -2, 2 and 6 from the body.
			float dx = -6 + 4 * i;
			var genou = Go("genou" + i + name, body, dx, -20, typeof(SpringJoint2D), typeof(SpringJoint2D));
			// Each knee sits at world y 20 with two SpringJoint2D components. Each base is at
			// world y 36. Each foot has no parent and stands at (x + dx, 0), on the ground's top.
			legs[i] = new classJambe { objetBase = Go("base" + i + name, body, dx, -4), objetGenou = genou, objetPied = Go("pied" + i + name, null, x + dx, 0, typeof(SpriteRenderer)) };
			legs[i].defJoint();
		}
		// Four foot renderers and, at index 4, the tail.
		pieds = new SpriteRenderer[5];
		for (int i = 0; i < 5; i++) pieds[i] = (i < 4 ? legs[i].objetPied : Go("queue" + name, body, -8, 0, typeof(SpriteRenderer))).GetComponent<SpriteRenderer>();
		foreach (var p in pieds) p.enabled = false;
		addon = Go("chapeau" + name, head, 0, 4, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		addon.enabled = false;
		// The script goes on last, once every part it is given below exists.
		var script = body.AddComponent<T>();
		Set(script, ("teteLigne", head.transform), ("corpsLigne", body.transform), ("listeJambes", legs), ("couleur", new Color(1, 0.8f, 0.2f)),
			("teteObj", head.GetComponent<Rigidbody2D>()), ("cibleKick", cibleKick.transform), ("cibleNorm", cibleNorm.transform), ("kickScript", kick), ("balleRB", balle));
		return script;
	}

	/// <summary>1 (jeu): the player against the computer; 2 (multi): two players, run by moteur.</summary>
	public static void Match(bool multi)
	{
		Camera(0, 50);
		var sol = Go("sol", null, 0, 0, typeof(BoxCollider2D));
		// A ground 400 wide at y 0.
		sol.GetComponent<BoxCollider2D>().size = new Vector2(400, 1);
		// The side walls reach far above the view: hard kicks lift the ball to about y 550, and the
		// marker (versBalle) shows it there.
		foreach (var side in new[] { 0, 1 })
		{
			// Both walls are made at x 0. Only gaucheDroite, 0 or 1, tells them apart.
			var wall = Go(side == 0 ? "murGauche" : "murDroit", null, 0, 50, typeof(BoxCollider2D), typeof(colliderPlace));
			wall.GetComponent<BoxCollider2D>().size = new Vector2(2, 4000);
			wall.GetComponent<colliderPlace>().gaucheDroite = side;
		}

		// The ball starts kinematic, at the same point as the claw built below, (-37.5, 100).
		var ball = Go("balle", null, -37.5f, 100, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(AudioSource), typeof(balle));
		var rb = ball.GetComponent<Rigidbody2D>();
		rb.mass = 0.2f;
		rb.gravityScale = 10;
		rb.isKinematic = true;
		ball.GetComponent<CircleCollider2D>().radius = 3;
		var impact = Go("impact", ball, 0, 0, typeof(SpriteRenderer));
		impact.SetActive(false);
		var balle = ball.GetComponent<balle>();
		balle.audioS = ball.GetComponent<AudioSource>();
		balle.hitSounds = new[] { new AudioClip { name = "hit1" }, new AudioClip { name = "hit2" } };
		balle.winSound = new AudioClip { name = "win" };
		balle.impact = impact;

		var canvas = Ui("Canvas", null);
		Rect(canvas).sizeDelta = new Vector2(1920, 1200);
		var score = Label("score", canvas, "0 - 0");
		// The score starts fully transparent.
		score.color = new Color(1, 1, 1, 0);
		var restart = Label("restart", canvas, "PRESS KICK TO PLAY AGAIN").gameObject;
		restart.SetActive(false);
		var pause = Label("pause", canvas, "PAUSE").gameObject;
		pause.SetActive(false);
		var marker = Ui("versBalle", canvas, typeof(Image), typeof(versBalle));
		marker.GetComponent<Image>().enabled = false;

		var pince = Go("pince", null, -37.5f, 100);
		var pinceGauche = Go("pinceGauche", pince, -3, 0);
		// The two jaws are tilted 25 degrees each way.
		pinceGauche.transform.localRotation = Quaternion.Euler(0, 0, 25);
		var pinceDroite = Go("pinceDroite", pince, 3, 0);
		pinceDroite.transform.localRotation = Quaternion.Euler(0, 0, -25);

		var moteur = Go("moteur", null, 0, 0, typeof(moteur), typeof(AudioSource)).GetComponent<moteur>();
		var ambiance = Go("ambiance", null, 0, 0, typeof(AudioSource)).GetComponent<AudioSource>();
		ambiance.Play();
		SpriteRenderer[] piedsJ, piedsE;
		SpriteRenderer addonJ, addonE;
		if (multi)
		{
			// The giraffes start at x -50 and 50, left and right.
			var j1 = Giraffe<joueurMulti>("joueur1", -50, rb, out piedsJ, out addonJ);
			j1.playerID = 0;
			var j2 = Giraffe<joueurMulti>("joueur2", 50, rb, out piedsE, out addonE);
			// The right-hand giraffe is limited to x 16 to 75, the same limits as the computer's
			// in the one-player match.
			Set(j2, ("playerID", 1), ("isP2", true), ("limiteXMin", 16f), ("limiteXMax", 75f));
		}
		else
		{
			Giraffe<joueur>("joueur", -50, rb, out piedsJ, out addonJ).playerID = 0;
			var ennemi = Giraffe<ennemi>("ennemi", 50, rb, out piedsE, out addonE);
			Set(ennemi, ("limiteXMin", 16f), ("limiteXMax", 75f), ("balle", ball.transform), ("moteur", moteur));
			// Only the one-player match gives moteur an opponent script; in multi it stays as it
			// was.
			moteur.scriptEnnemi = ennemi;
		}

		moteur.balle = rb;
		// Each player's origin is 37.5 from the centre, 70 up. The ball's start x matches the left
		// one.
		moteur.origineJ = Go("origineJ", null, -37.5f, 70).transform;
		moteur.origineE = Go("origineE", null, 37.5f, 70).transform;
		moteur.indicScore = score;
		moteur.goalTexte = Rect(Label("goal", canvas, "").gameObject);
		moteur.resultats = Label("resultats", canvas, "");
		moteur.indicDecompte = Label("decompte", canvas, "");
		moteur.pinceObj = pince.transform;
		moteur.pinceGauche = pinceGauche.transform;
		moteur.pinceDroite = pinceDroite.transform;
		moteur.adjectifs = new[] { "TALL", "PROUD", "SPOTTED" };
		moteur.restart = restart;
		moteur.ambiance = ambiance;
		moteur.spriteAddons = Sprites(3);
		moteur.piedsJoueur = piedsJ;
		moteur.piedsEnnemi = piedsE;
		moteur.addonJoueur = addonJ;
		moteur.addonEnnemi = addonE;
		moteur.couleurs = new[] { new Color(1, 0, 0), new Color(0, 0.6f, 1), new Color(0.2f, 0.8f, 0.2f) };
		moteur.pauseUI = pause;
		moteur.playerID = 0;
		moteur.musique = moteur.GetComponent<AudioSource>();
		balle.moteur = moteur;

		var versBalle = marker.GetComponent<versBalle>();
		versBalle.moteur = moteur;
		versBalle.WorldObject = ball;
		versBalle.UI_Element = Rect(marker);
		versBalle.CanvasRect = Rect(canvas);
		versBalle.image = marker.GetComponent<Image>();
	}
	/// <summary>3: the frog prototype: the ground, a ledge and a beam on their own layer, the
	/// frog on layer 2 (Ignore Raycast) so that its own rays pass through it.</summary>
	public static void Frog()
	{
		// Layer 8 holds the scenery. The mask set below, 1 << 8, is 256.
		const int decor = 8;
		Camera(30, 50);
		// The ground's top is at y 0. The ledge spans x 50 to 70 and y 0 to 10. The beam spans x
		// -80 to -40 and y 59 to 69.
		foreach (var (name, x, y, w, h) in new[] { ("sol", 0f, -5f, 400f, 10f), ("bloc", 60f, 5f, 20f, 10f), ("poutre", -60f, 64f, 40f, 10f) })
		{
			var g = Go(name, null, x, y, typeof(BoxCollider2D));
			g.layer = decor;
			g.GetComponent<BoxCollider2D>().size = new Vector2(w, h);
		}

		// A circle of radius 10 centred at y 20, so it starts touching the ground's top.
		var frog = Go("grenouille", null, 0, 20, typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(CircleCollider2D));
		frog.layer = 2;
		frog.GetComponent<CircleCollider2D>().radius = 10;
		var sprites = Sprites(3);
		frog.GetComponent<SpriteRenderer>().sprite = sprites[0];
		var tete = Go("tete", frog, 0, 10);
		var legs = new classJambe[4];
		for (int i = 0; i < 4; i++)
		{
			float dx = -6 + 4 * i;
			// Unlike the giraffe's knees, each frog knee has a single SpringJoint2D. The feet
			// stand on the ground at (dx, 0), since the frog is at x 0.
			legs[i] = new classJambe { objetBase = Go("base" + i, frog, dx, -2), objetGenou = Go("genou" + i, frog, dx, -8, typeof(SpringJoint2D)), objetPied = Go("pied" + i, null, dx, 0) };
			legs[i].defJoint();
		}
		var script = frog.AddComponent<grenouille_smooth1>();
		script.listeJambes = legs;
		script.corps = Go("corps", frog, 0, 0).transform;
		script.tete = tete.transform;
		// The head's transform serves as both tete and teteColli.
		script.teteColli = tete.transform;
		script.couleur = new Color(0.3f, 0.8f, 0.3f);
		script.damping = 15;
		script.layers = 1 << decor;
		script.spriteNormal = sprites[0];
		script.spriteCollisionHaut = sprites[1];
		script.spriteCollisionCote = sprites[2];
	}
}
