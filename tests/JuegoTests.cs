// Each test plays level1 from the example with its commands, as a user would, and reads the scene
// back.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class JuegoTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test reloads level1 through
	/// Engine.Start, which clears the scene, the clock and the input. The two frames that follow
	/// let every script's Start run before the test reads the scene.
	/// </summary>
	public JuegoTests()
	{
		Program.Cargar();
		Jugar("wait 2");
	}

	/// <summary>
	/// The command text is the failure message, so a rejected command names itself.
	/// </summary>
	static void Jugar(params string[] ordenes)
	{
		foreach (var orden in ordenes)
			Assert.True(Program.Ejecutar(orden), orden);
	}

	static GameObject Buscar(string nombre) => Engine.Scene().FirstOrDefault(g => g.name == nombre);
	static Transform Forma => CameraFollow.objeto.transform;
	static AudioSource Sonido => Buscar("ControlPointsInfo").GetComponent<AudioSource>();
	/// <summary>
	/// Puts the mouse on the named object's world x and y. The stub's ScreenPointToRay starts the
	/// ray at that point, so a raycast along +z hits that object's box. FormattableString.Invariant
	/// writes a dot, which the parse in Ejecutar expects.
	/// </summary>
	static void Raton(string entrada) => Jugar(FormattableString.Invariant($"mouse {Buscar(entrada).transform.position.x} {Buscar(entrada).transform.position.y}"));

	// The lowest and highest value over that many frames.
	static (float, float) Extremos(int cuadros, Func<float> valor)
	{
		// Both start at 0, so 0 always falls inside the range: a value that stays positive still
		// reports min 0.
		float min = 0, max = 0;
		for (int i = 0; i < cuadros; i++)
		{
			Jugar("wait 1");
			min = Math.Min(min, valor());
			max = Math.Max(max, valor());
		}
		return (min, max);
	}

	[Fact]
	public void box_anda_gira_y_salta_solo_desde_el_suelo()
	{
		Jugar("right 10", "wait 1");
		Assert.Equal(1, Forma.position.x, 3);
		Jugar("left 2");
		var giro = Forma.eulerAngles.y;
		Jugar("wait 1");
		Assert.Equal(giro + 4, Forma.eulerAngles.y, 3);
		Jugar("wait 50");
		Assert.Equal(270, Forma.eulerAngles.y);
		Jugar("jump", "wait 10");
		// With a precision argument, both values are compared after rounding to three decimals.
		Assert.Equal(2.425, Forma.position.y, 3);
		Jugar("jump", "wait 69");
		Assert.Equal(0.5, Forma.position.y, 3);
	}

	[Fact]
	public void box_coge_y_suelta_solo_la_caja_a_su_alcance()
	{
		var caja = Buscar("caja");
		Jugar("take");
		Assert.Null(caja.transform.parent);
		// From the start, take alone finds nothing; sixteen frames to the right bring the shape
		// within reach of the crate at x 3.
		Jugar("right 16", "take");
		Assert.Same(Forma, caja.transform.parent);
		Assert.Null(caja.rigidbody);
		Jugar("take");
		Assert.Null(caja.transform.parent);
		Assert.Equal(RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionZ, caja.rigidbody.constraints);
		// Carried into another crate's reach and out of it, the held one is still the one dropped.
		UnityEngine.Object.Instantiate(caja, new Vector3(0, 0.5f, 0), Quaternion.Euler(Vector3.zero));
		Jugar("take", "left 5", "wait 50", "take");
		Assert.Null(caja.transform.parent);
		Assert.NotNull(caja.rigidbody);
		Jugar("take", "right 20", "wait 50", "take");
		Assert.Null(caja.transform.parent);
	}

	[Fact]
	public void ball_rueda_y_salta_solo_desde_el_suelo()
	{
		Jugar("ball", "wait 5");
		var cuerpo = Forma.rigidbody;
		var vx = cuerpo.velocity.x;
		Jugar("right 10", "wait 1");
		Assert.Equal(vx + 1, cuerpo.velocity.x, 3);
		Jugar("jump", "wait 1");
		var vy = cuerpo.velocity.y;
		Assert.True(vy > 5);
		Jugar("jump", "wait 1");
		Assert.True(cuerpo.velocity.y < vy);
	}

	[Fact]
	public void avion_avanza_y_se_inclina_entre_limites()
	{
		Jugar("avion", "wait 1");
		var x = Forma.position.x;
		Jugar("wait 10");
		Assert.Equal(x + 1, Forma.position.x, 3);
		Jugar("up 100");
		var arriba = Forma.eulerAngles;
		Jugar("up 10");
		Assert.Equal(arriba, Forma.eulerAngles);
		Jugar("down 100");
		var abajo = Forma.eulerAngles;
		Jugar("down 10");
		Assert.Equal(abajo, Forma.eulerAngles);
		Assert.NotEqual(arriba, abajo);
	}

	[Fact]
	public void cambia_de_forma_salvo_a_la_que_ya_es()
	{
		var box = Forma.gameObject;
		Jugar("box");
		Assert.Same(box, Forma.gameObject);
		Jugar("ball");
		Assert.Equal("ball", Forma.name);
		Assert.Equal(box.transform.position, Forma.position);
		Assert.Same(box.transform.parent, Forma.parent);
		Assert.Equal(10, Forma.rigidbody.velocity.x, 3);
		Assert.True(box.animation.IsPlaying("Final"));
		Jugar("wait 30", "avion");
		Assert.DoesNotContain(box, Engine.Scene());
		var avion = Forma.gameObject;
		Assert.Equal("avion", avion.name);
		Jugar("avion");
		Assert.Same(avion, Forma.gameObject);
		Jugar("box");
		Assert.Equal("box", Forma.name);
	}

	[Fact]
	public void la_camara_sigue_a_la_forma()
	{
		Jugar("right 10", "wait 1");
		// The camera keeps 1.12 above the shape, which is its starting y of 1.62 less the player's
		// start y of 0.5, with z -7 as set in Program.Construir.
		Assert.Equal(new Vector3(Forma.position.x, Forma.position.y + 1.12f, -7), Camera.main.transform.position);
		Assert.Equal(Vector3.zero, Camera.main.transform.eulerAngles);
	}

	[Fact]
	public void al_caer_suena_y_deja_polvo()
	{
		var sonido = Forma.GetComponent<AudioSource>();
		sonido.isPlaying = false;
		Jugar("jump", "wait 40");
		Assert.False(sonido.isPlaying);
		Assert.Single(Engine.Scene(), g => g.name == "polvo(Clone)");
		Jugar("wait 45");
		Assert.True(sonido.isPlaying);
		Assert.Equal(2, Engine.Scene().Count(g => g.name == "polvo(Clone)" && g.transform.parent == Forma));
	}

	[Fact]
	public void el_boton_abre_la_puerta_mientras_esta_pulsado()
	{
		var boton = Buscar("botonPuerta").animation;
		var puerta = Buscar("puerta").animation;
		Jugar("jump", "right 85");
		Assert.Equal("Bajar", boton.clip);
		Assert.Equal("Abrir", puerta.clip);
		Jugar("right 20");
		Assert.Equal("Subir", boton.clip);
		Assert.Equal("Cerrar", puerta.clip);
	}

	[Fact]
	public void el_boton_mueve_el_ascensor_entre_sus_limites()
	{
		var ascensor = Buscar("ascensor").transform;
		Jugar("right 16", "take", "right 240");
		var (min, max) = Extremos(120, () => ascensor.localPosition.y);
		Assert.InRange(max, 3.2f, 3.31f);
		Assert.InRange(min, -2.41f, -2.31f);
		Jugar("right 20");
		var y = ascensor.localPosition.y;
		Jugar("wait 5");
		Assert.Equal(y, ascensor.localPosition.y);
	}

	[Fact]
	public void el_checkpoint_guarda_el_punto_y_desaparece()
	{
		Jugar("right 125");
		Assert.Null(Buscar("checkpoint"));
		Assert.Null(Buscar("estrella"));
		Assert.NotNull(Buscar("particula(Clone)"));
		Jugar("esc", "wait 30");
		Raton("reset");
		Jugar("click", "wait 2");
		Assert.Equal(1, Time.timeScale);
		// After the reset, the player comes back at the checkpoint's x of 13, not at the start.
		Assert.Equal(new Vector3(13, 0.5f, 0), Buscar("player(Clone)").transform.position);
	}

	[Fact]
	public void el_jugador_aparece_al_empezar_y_tras_el_reset_una_sola_vez()
	{
		Assert.Equal(new Vector3(0, 0.5f, 0), Buscar("player(Clone)").transform.position);
		var enemigo = Buscar("enemigo");
		Jugar("jump", "right 230", "wait 5");
		Assert.NotSame(enemigo, Buscar("enemigo"));
		// Single fails on zero matches or on several, so a second ControlPointsInfo or a second
		// player after the reload is caught.
		Assert.Single(Engine.roots, g => g.name == "ControlPointsInfo");
		Assert.Equal(new Vector3(13, 0.5f, 0), Assert.Single(Engine.roots, g => g.name == "player(Clone)").transform.position);
	}

	[Fact]
	public void el_agua_salpica_y_reinicia_poco_despues()
	{
		Jugar("right 16", "take", "right 260");
		Sonido.isPlaying = false;
		var camara = Camera.main;
		Jugar("right 10");
		Assert.True(Sonido.isPlaying);
		Jugar("wait 10");
		Assert.Same(camara, Camera.main);
		Jugar("wait 10");
		// Loading level1 again builds a new Main Camera, so a changed Camera.main shows that the
		// reload happened.
		Assert.NotSame(camara, Camera.main);
	}

	[Fact]
	public void el_enemigo_anda_y_se_gira_en_las_marcas()
	{
		var enemigo = Buscar("enemigo").transform;
		var x = enemigo.position.x;
		Jugar("wait 10");
		// Ten frames move the enemy 0.1, which is 0.01 a frame.
		Assert.Equal(x + 0.1, enemigo.position.x, 3);
		Jugar("wait 100");
		// The enemy starts near 20.5, so its box edge at x + 0.5 meets the mark's edge at 21.4
		// after about 40 frames, and 100 frames are enough to see it turned.
		Assert.Equal(180, enemigo.eulerAngles.y);
		x = enemigo.position.x;
		Jugar("wait 10");
		Assert.Equal(x - 0.1, enemigo.position.x, 3);
	}

	[Fact]
	public void una_caja_mata_al_enemigo_con_su_sonido()
	{
		Jugar("right 16", "take", "right 180");
		Assert.Null(Buscar("enemigo"));
		Assert.True(Sonido.isPlaying);
		Assert.Equal(new Vector3(0, 0.5f, 0), Buscar("player(Clone)").transform.position);
	}

	[Fact]
	public void al_final_la_camara_se_abre_hasta_130()
	{
		Jugar("right 16", "take", "right 260", "jump", "right 130");
		var vista = Camera.main.fieldOfView;
		Jugar("wait 10");
		// At 0.1 degree a frame, 700 frames cover the whole way from the stub's default of 60 to
		// 130, so the end value holds only if the widening stops at 130.
		Assert.Equal(vista + 1, Camera.main.fieldOfView, 3);
		Jugar("wait 700");
		Assert.InRange(Camera.main.fieldOfView, 130, 130.1f);
	}

	[Fact]
	public void el_menu_pausa_marca_y_sigue()
	{
		var menu = Buscar("menu").animation;
		var resume = Buscar("resume").renderer.material;
		var enemigo = Buscar("enemigo").transform;
		Jugar("jump", "esc", "esc");
		Assert.Equal("Bajar", menu.clip);
		Assert.Equal(1, Time.timeScale);
		Jugar("wait 30");
		Assert.Equal(0, Time.timeScale);
		// The pause holds the enemy and a jump in mid-air.
		var (x, y) = (enemigo.position.x, Forma.position.y);
		Jugar("wait 10");
		Assert.Equal((x, y), (enemigo.position.x, Forma.position.y));
		Raton("resume");
		// Color32 converts to Color here, so the comparison is exact against 32/255, 20/255, 6/255
		// and 1.
		Assert.Equal(new Color32(32, 20, 6, 255), resume.color);
		Jugar("mouse 100 100");
		Assert.Equal(Color.white, resume.color);
		Raton("resume");
		Jugar("click");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("Subir", menu.clip);
		Jugar("wait 30", "esc", "wait 30", "esc");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("Subir", menu.clip);
		// Resume clicked while the menu still slides down keeps the game running.
		Jugar("wait 30", "esc", "wait 5");
		Raton("resume");
		Jugar("click", "wait 40");
		Assert.Equal(1, Time.timeScale);
		Assert.False(menu.isPlaying);
	}

	[Fact]
	public void la_nube_se_mece_en_z_y_avanza_sin_perder_su_giro()
	{
		var nube = Buscar("nube").transform;
		var x = nube.position.x;
		var (min, max) = Extremos(600, () =>
		{
			Assert.Equal(180, nube.eulerAngles.y);
			// The stub reads angles back in [0, 360), so a z above 180 is turned into the matching
			// negative tilt.
			return nube.eulerAngles.z > 180 ? nube.eulerAngles.z - 360 : nube.eulerAngles.z;
		});
		// 600 frames are 12 s, so the cloud advances 2.5 units a second.
		Assert.Equal(x + 30, nube.position.x, 2);
		Assert.InRange(min, -20.2f, -20);
		Assert.InRange(max, 5, 5.2f);
	}

	[Fact]
	public void la_luz_roja_cambia_cada_1_5_segundos()
	{
		var luz = Buscar("luz").GetComponent<Light>();
		// Counting the constructor's two frames, the clock reads 1.44 s here, 1.64 after the next
		// ten, 2.94 after 65 more and 3.14 after the last ten, so the checks fall on both sides of
		// 1.5 s and 3 s.
		Jugar("wait 70");
		Assert.True(luz.enabled);
		Jugar("wait 10");
		Assert.False(luz.enabled);
		Jugar("wait 65");
		Assert.False(luz.enabled);
		Jugar("wait 10");
		Assert.True(luz.enabled);
	}

	[Fact]
	public void el_girar_trigger_gira_una_decima_de_grado_cada_frame()
	{
		var objeto = Buscar("girar").transform;
		var giro = objeto.eulerAngles.y;
		Jugar("wait 10");
		// Ten frames at a tenth of a degree each give 1 degree.
		Assert.Equal(giro + 1, objeto.eulerAngles.y, 3);
	}
}
