// The host's part, which the Unity player plays for the real game: builds level1 from the scripts
// on the stand-in engine, reads typed commands from standard input, runs frames and prints the scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Single-word commands and the button each one presses. A press lasts only for the one frame
	/// the command runs, because Engine.Frame clears pressed buttons at its end.
	/// </summary>
	static readonly Dictionary<string, string> botones = new Dictionary<string, string>
	{
		{ "jump", "Jump" }, { "take", "TakeCaja" }, { "box", "Box" }, { "ball", "Ball" }, { "avion", "Avion" }, { "esc", "Esc" }
	};

	/// <summary>
	/// Axis commands: the word picks the axis and its sign, and the count that follows says for how
	/// many frames it is held.
	/// </summary>
	static readonly Dictionary<string, (string eje, float valor)> ejes = new Dictionary<string, (string, float)>
	{
		{ "right", ("Horizontal", 1) }, { "left", ("Horizontal", -1) }, { "up", ("Vertical", 1) }, { "down", ("Vertical", -1) }
	};

	public static void Main()
	{
		// Floats joined into strings below, such as timeScale and fieldOfView, follow the current
		// culture, so this keeps a dot as the decimal mark.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Cargar();
		Imprimir();
		// Reads until ReadLine gives null at end of input, and prints the scene after every line,
		// accepted or not.
		for (string linea; (linea = Console.ReadLine()) != null; )
		{
			if (!Ejecutar(linea))
				Console.WriteLine("unknown or malformed command, skipped: " + linea);
			Imprimir();
		}
	}

	public static void Cargar()
	{
		Engine.Level("level1", Construir);
		Engine.Start("level1");
	}

	// Runs one command; an unknown or malformed one does nothing and gives false.
	public static bool Ejecutar(string linea)
	{
		var p = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float x = 0, y = 0;
		// For "right 10", Horizontal is 1 for ten frames and then both axes go back to 0, so no
		// axis stays set between commands. "wait 0" runs no frame but is still accepted, and a
		// negative or non-integer count falls through and is rejected.
		if (p.Length == 2 && (p[0] == "wait" || ejes.ContainsKey(p[0])) && int.TryParse(p[1], out var n) && n >= 0)
		{
			if (p[0] != "wait")
				Engine.Axis(ejes[p[0]].eje, ejes[p[0]].valor);
			for (int i = 0; i < n; i++)
				Engine.Frame();
			Engine.Axis("Horizontal", 0);
			Engine.Axis("Vertical", 0);
			return true;
		}
		// Every other accepted command sets its input and then runs exactly one frame, in which
		// the scripts see it.
		if (p.Length == 1 && botones.ContainsKey(p[0]))
			Engine.Press(botones[p[0]]);
		else if (p.Length == 1 && p[0] == "click")
			Engine.Click();
		else if (p.Length == 3 && p[0] == "mouse" && float.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(p[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
			Engine.Mouse(x, y);
		else
			return false;
		Engine.Frame();
		return true;
	}

	static void Imprimir()
	{
		Console.WriteLine("time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " timeScale " + Time.timeScale);
		foreach (var g in Engine.Scene())
		{
			// Objects come depth-first from Engine.Scene, which leaves out prefabs, and the loop
			// below indents each one by two spaces per ancestor.
			var linea = g.name + " " + g.transform.position + " " + g.transform.eulerAngles;
			if (g.animation != null && g.animation.isPlaying)
				linea += " playing " + g.animation.clip;
			if (g.GetComponent<Light>() is Light luz)
				linea += luz.enabled ? " light on" : " light off";
			if (g.GetComponent<AudioSource>() is AudioSource sonido && sonido.isPlaying)
				linea += " sound";
			if (g.GetComponent<Camera>() is Camera camara)
				linea += " fieldOfView " + camara.fieldOfView;
			if (g.renderer != null)
				linea += " colour " + g.renderer.material.color;
			for (var t = g.transform.parent; t != null; t = t.parent)
				linea = "  " + linea;
			Console.WriteLine(linea);
		}
	}

	/// <summary>
	/// x and y are world coordinates even for a child, because the position is set before the
	/// parent and the parent setter keeps the world position. A child made at (8, 0.2) under a
	/// parent at (8, 0) ends with local position (0, 0.2).
	/// </summary>
	static GameObject Objeto(string nombre, float x, float y, int capa = 0, GameObject padre = null)
	{
		var g = new GameObject(nombre);
		g.layer = capa;
		g.transform.position = new Vector3(x, y, 0);
		if (padre != null)
			g.transform.parent = padre.transform;
		return g;
	}

	/// <summary>
	/// Returns the object so calls chain. Each call adds another collider; the crate below gets a
	/// solid 1 by 1 box and a 2 by 1 trigger.
	/// </summary>
	static GameObject Solido(GameObject g, float ancho, float alto, bool trigger = false)
	{
		var c = g.AddComponent<BoxCollider>();
		c.size = new Vector3(ancho, alto, 1);
		c.isTrigger = trigger;
		return g;
	}

	static GameObject Caja(GameObject polvo)
	{
		var g = Solido(Objeto("box", 0, 0, 8), 1, 1);
		g.transform.localEulerAngles = new Vector3(0, 90, 0);
		g.AddComponent<Box>();
		g.AddComponent<Animation>();
		g.AddComponent<AudioSource>();
		var suelo = g.AddComponent<BoxGround>();
		suelo.polvoParticles = polvo;
		suelo.clip = new AudioClip();
		return g;
	}

	// A button two levels under the object whose Animation moves it.
	static GameObject Pulsador(string nombre, float x)
	{
		var pieza = Objeto(nombre, x, 0);
		pieza.AddComponent<Animation>();
		// The returned button carries a 1 by 0.4 trigger at y 0.2, which spans 0 to 0.4, just
		// above the ground top at 0.
		return Solido(Objeto("boton", x, 0.2f, 0, Objeto("base", x, 0, 0, pieza)), 1, 0.4f, true);
	}

	static GameObject Entrada(string nombre, float x, GameObject menu)
	{
		var g = Solido(Objeto(nombre, x, 1.62f, 0, menu), 1.5f, 0.5f);
		g.tag = "menu";
		g.AddComponent<Renderer>();
		return g;
	}

	// Level1 along x: start, crate, door button, checkpoint, enemy, lift button, water, end.
	static void Construir()
	{
		// Prefab takes each template out of the scene roots. Ball, avion, player and the box
		// prefab are therefore not printed, woken, updated or moved by physics until something
		// instantiates them.
		var polvo = Engine.Prefab(new GameObject("polvo"));
		var ball = Engine.Prefab(Objeto("ball", 0, 0, 8));
		ball.AddComponent<Ball>();
		ball.AddComponent<SphereCollider>();
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<Animation>();
		var avion = Engine.Prefab(Objeto("avion", 0, 0, 8));
		avion.AddComponent<Avion>();
		avion.AddComponent<Animation>();
		var player = Engine.Prefab(new GameObject("player"));
		var motor = player.AddComponent<CharacterMotor>();
		motor.box = Engine.Prefab(Caja(polvo));
		motor.ball = ball;
		motor.avion = avion;
		// This box is made in the scene, but parenting it to the player template takes it out of
		// the roots. It then exists only inside the player prefab and is copied along with it.
		motor.objeto = Caja(polvo);
		motor.objeto.transform.parent = player.transform;

		var info = new GameObject("ControlPointsInfo");
		info.AddComponent<AudioSource>();
		var puntos = info.AddComponent<ControlPointsInfo>();
		puntos.player = player;
		puntos.initialPosition = new Vector3(0, 0.5f, 0);

		var camara = Objeto("Main Camera", 0, 1.62f);
		camara.tag = "MainCamera";
		camara.AddComponent<Camera>();
		camara.AddComponent<CameraFollow>();
		var menu = camara.AddComponent<Menu>();
		var lista = Objeto("menu", 0, 1.62f, 0, camara);
		lista.AddComponent<Animation>();
		menu.reset = Entrada("reset", -1, lista);
		menu.resume = Entrada("resume", 1, lista);
		// This assignment works only because localPosition is a field here. The camera is a root,
		// so its world z becomes -7 while x and y stay at 0 and 1.62.
		camara.transform.localPosition.z = -7;

		// Ground tops sit at y 0. suelo spans x -5 to 29 and suelo2 spans 31 to 45, leaving a gap
		// from 29 to 31 that the two-wide water trigger at 30 covers.
		Solido(Objeto("suelo", 12, -0.5f, 11), 34, 1);
		Solido(Objeto("suelo2", 38, -0.5f, 11), 14, 1);
		Solido(Solido(Objeto("caja", 3, 0.5f, 12), 1, 1), 2, 1, true).AddComponent<Rigidbody>();

		var puerta = Objeto("puerta", 10, 1.5f);
		puerta.AddComponent<Puerta>();
		puerta.AddComponent<Animation>();
		Pulsador("botonPuerta", 8).AddComponent<Button>().puerta = puerta;

		var punto = Solido(Objeto("checkpoint", 13, 0.5f), 1, 1, true);
		var control = punto.AddComponent<CheckPoint>();
		control.estrella = Objeto("estrella", 13, 1.5f);
		control.estrella.AddComponent<Animation>();
		control.particle = Engine.Prefab(new GameObject("particula"));

		Solido(Objeto("marca", 16.5f, 0.5f, 13), 0.2f, 1, true);
		Solido(Objeto("marca", 21.5f, 0.5f, 13), 0.2f, 1, true);
		var enemigo = Solido(Objeto("enemigo", 20.5f, 0.5f), 1, 1).AddComponent<EnemyBehaviour>();
		enemigo.mover = 1;
		enemigo.clip = new AudioClip();

		Pulsador("botonAscensor", 25).AddComponent<ButtonElevator>().ascensor = Objeto("ascensor", 27, 0);
		Solido(Objeto("agua", 30, -0.9f), 2, 2, true).AddComponent<DeadTrigger>().chapuzonClip = new AudioClip();
		Solido(Objeto("final", 40, 1), 1, 2, true).AddComponent<FinalCam>();

		var nube = Objeto("nube", 5, 6);
		nube.transform.localEulerAngles = new Vector3(0, 180, 0);
		nube.AddComponent<Nube>();
		var luz = Objeto("luz", 10, 4);
		luz.AddComponent<Light>();
		luz.AddComponent<RedLight>();
		Objeto("girar", 15, 3).AddComponent<GirarTrigger>();
	}
}
