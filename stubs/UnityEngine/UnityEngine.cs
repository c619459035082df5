// A plain stand-in for the Unity engine, not Unity itself: only the old Unity 4 members that the
// scripts in src/ call, written from those calls, and Engine, the host's side (levels, prefabs,
// input, frames). Positions add up through parents, but rotation and scale are not passed on to
// children; colliders are boxes along the axes, and a Rigidbody has mass 1 and no friction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		/// <summary>
		/// Any index other than 0 or 1 reads and writes z in this stub, unlike Unity, which throws
		/// for an index outside 0 to 2.
		/// </summary>
		public float this[int i]
		{
			get => i == 0 ? x : i == 1 ? y : z;
			set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
		}
		/// <summary>
		/// Prints up to two decimals with trailing zeros dropped, as in (1, 0.5, 0), unlike Unity,
		/// which prints one fixed decimal.
		/// </summary>
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
	}

	// Holds the Euler angles it was made from.
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion Euler(Vector3 v) => new Quaternion { eulerAngles = v };
		public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1, 1);
		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		/// <summary>
		/// Prints up to two decimals and no RGBA label, unlike Unity, which prints RGBA( ) with
		/// three fixed decimals.
		/// </summary>
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf
	{
		public static float Clamp(float v, float min, float max) => Math.Max(min, Math.Min(max, v));
	}

	public static class Debug
	{
		/// <summary>
		/// Writes to standard output, between the printed scenes, unlike Unity, which writes to its
		/// log.
		/// </summary>
		public static void Log(object m) => Console.WriteLine(m);
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Input
	{
		internal static Dictionary<string, float> ejes = new Dictionary<string, float>();
		internal static HashSet<string> botones = new HashSet<string>();
		public static Vector3 mousePosition;
		/// <summary>
		/// An axis never set gives 0, and a set value comes back at once, unlike Unity, which
		/// throws for an axis that is not set up and smooths keyboard axes.
		/// </summary>
		public static float GetAxis(string nombre) => ejes.TryGetValue(nombre, out var v) ? v : 0;
		public static bool GetButtonDown(string nombre) => botones.Contains(nombre);
		public static bool GetMouseButtonDown(int boton) => botones.Contains("mouse " + boton);
	}

	public static class Application
	{
		public static void LoadLevel(string nombre)
		{
			foreach (var g in Engine.roots.Where(g => !g.kept).ToList())
				Object.Destroy(g);
			Engine.niveles[nombre]();
			foreach (var g in Engine.roots.ToList())
				Engine.Wake(g);
		}
	}

	public class Object
	{
		public virtual string name { get; set; }
		internal Object Clonar() => (Object)MemberwiseClone();

		// Takes effect at the end of the frame.
		public static void Destroy(Object o)
		{
			if (o != null)
				Engine.destruir.Add(o);
		}

		/// <summary>
		/// A component passed here throws InvalidCastException, unlike Unity, which keeps the
		/// component's GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;

		// Copies the object with its children and components; references that lead inside the
		// original lead to their copies.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var mapa = new Dictionary<Object, Object>();
			var copia = ((GameObject)original).Copiar(mapa);
			foreach (var o in mapa.Values)
				for (var t = o.GetType(); t != null; t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(o) is Object v && mapa.TryGetValue(v, out var nuevo))
							f.SetValue(o, nuevo);
			copia.name = original.name + "(Clone)";
			copia.transform.localPosition = position;
			copia.transform.localEulerAngles = rotation.eulerAngles;
			Engine.roots.Add(copia);
			Engine.Wake(copia);
			return copia;
		}
	}

	public class GameObject : Object
	{
		public int layer;
		public string tag = "Untagged";
		internal bool kept;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.roots.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Animation animation => GetComponent<Animation>();
		public Renderer renderer => GetComponent<Renderer>();
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		// A message that no MonoBehaviour takes is an error.
		public void SendMessage(string metodo, object valor = null)
		{
			// Throws in this stub, where Unity only logs an error saying the message has no
			// receiver.
			if (Mandar(metodo, valor) == 0)
				throw new MissingMethodException(name, metodo);
		}

		// Calls the method on every MonoBehaviour that has it, and counts them.
		internal int Mandar(string metodo, object valor) => components.OfType<MonoBehaviour>().ToList().Count(b => Engine.Call(b, metodo, valor));

		internal GameObject Copiar(Dictionary<Object, Object> mapa)
		{
			var g = (GameObject)Clonar();
			mapa[this] = g;
			g.components = components.Select(c => (Component)(mapa[c] = c.Clonar())).ToList();
			g.transform.children = transform.children.Select(t => t.gameObject.Copiar(mapa).transform).ToList();
			return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Renderer renderer => gameObject.renderer;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public void SendMessage(string metodo, object valor = null) => gameObject.SendMessage(metodo, valor);
	}

	public class Transform : Component
	{
		internal Transform padre;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		private Vector3 angulos;

		public Vector3 position
		{
			get => padre == null ? localPosition : padre.position + localPosition;
			set => localPosition = padre == null ? value : value - padre.position;
		}

		// Read back in [0, 360), as Unity does.
		public Vector3 localEulerAngles
		{
			get => angulos;
			set => angulos = new Vector3((value.x % 360 + 360) % 360, (value.y % 360 + 360) % 360, (value.z % 360 + 360) % 360);
		}

		public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }

		public Vector3 forward
		{
			set
			{
				var largo = Math.Sqrt(value.x * value.x + value.y * value.y + value.z * value.z);
				localEulerAngles = new Vector3((float)(-Math.Asin(value.y / largo) * 180 / Math.PI), (float)(Math.Atan2(value.x, value.z) * 180 / Math.PI), 0);
			}
		}

		// Keeps the world position.
		public Transform parent
		{
			get => padre;
			set
			{
				var p = position;
				if (padre == null)
					Engine.roots.Remove(gameObject);
				else
					padre.children.Remove(this);
				if (value == null)
					Engine.roots.Add(gameObject);
				else
					value.children.Add(this);
				padre = value;
				position = p;
			}
		}

		/// <summary>
		/// A name with a slash inside is matched as a single child name, unlike Unity, which
		/// follows it as a path down the hierarchy.
		/// </summary>
		public Transform Find(string nombre) => nombre.StartsWith("/") ? Engine.roots.Select(g => g.transform).FirstOrDefault(t => t.name == nombre.Substring(1)) : FindChild(nombre);
		public Transform FindChild(string nombre) => children.FirstOrDefault(t => t.name == nombre);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public void StartCoroutine(IEnumerator rutina) => Engine.Seguir(new Engine.Rutina { duenyo = this, pasos = rutina });
	}

	public class WaitForSeconds
	{
		internal float segundos;
		public WaitForSeconds(float segundos) { this.segundos = segundos; }
	}

	public class WaitForEndOfFrame
	{
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	// Every clip lasts half a second of scaled time.
	public class Animation : Behaviour
	{
		public string clip;
		internal float quedan;
		private Dictionary<string, AnimationState> estados;
		public bool isPlaying => quedan > 0;
		public bool IsPlaying(string nombre) => isPlaying && clip == nombre;

		public void Play(string nombre)
		{
			clip = nombre;
			quedan = 0.5f;
		}

		/// <summary>
		/// An unknown clip name gets a new state in this stub, unlike Unity, which returns null.
		/// </summary>
		public AnimationState this[string nombre]
		{
			get
			{
				estados = estados ?? new Dictionary<string, AnimationState>();
				if (!estados.ContainsKey(nombre))
					estados[nombre] = new AnimationState();
				return estados[nombre];
			}
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Once set, isPlaying never turns false by itself here, and PlayOneShot ignores its clip,
		/// unlike Unity, which plays that clip and ends isPlaying when playback ends.
		/// </summary>
		public bool isPlaying;
		public void Play() => isPlaying = true;
		public void PlayOneShot(AudioClip clip) => isPlaying = true;
	}

	public class Light : Behaviour
	{
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public static Camera main => Engine.Scene().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		// The ray starts at (x, y) of the point, at the camera's z, and runs along +z.
		public Ray ScreenPointToRay(Vector3 p) => new Ray { origin = new Vector3(p.x, p.y, transform.position.z) };
	}

	public struct Ray
	{
		public Vector3 origin;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public enum RigidbodyConstraints
	{
		FreezePositionZ = 8,
		FreezeRotationY = 32,
		FreezeRotationZ = 64
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
		public void AddForce(Vector3 fuerza) => velocity += fuerza * 0.02f;
		public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
		internal virtual Vector3 medio => Vector3.zero;

		internal void Limites(out Vector3 min, out Vector3 max)
		{
			min = transform.position - medio;
			max = transform.position + medio;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 medio => size * 0.5f;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 medio => Vector3.one * radius;
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> contactos = new HashSet<(Collider, Collider)>();

		// The nearest collider that the ray, along +z, crosses.
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			var cerca = float.MaxValue;
			foreach (var c in Engine.All<Collider>().Where(c => c.enabled))
			{
				c.Limites(out var min, out var max);
				var o = ray.origin;
				if (o.x >= min.x && o.x <= max.x && o.y >= min.y && o.y <= max.y && max.z >= o.z && Math.Max(min.z - o.z, 0) < cerca)
				{
					cerca = Math.Max(min.z - o.z, 0);
					hit.collider = c;
				}
			}
			return hit.collider != null;
		}

		// One step: rigidbodies fall and move, then each pair of touching colliders gets its messages.
		internal static void Paso()
		{
			// Messages go to every overlapping pair, with or without a Rigidbody, and two
			// Rigidbodies pass through each other. Unity instead needs a Rigidbody on one side for
			// these messages and keeps rigidbodies apart. OnCollisionStay and OnCollisionExit are
			// never sent here.
			var colliders = Engine.All<Collider>().Where(c => c.enabled).ToList();
			foreach (var rb in Engine.All<Rigidbody>())
			{
				rb.velocity.y -= 9.81f * 0.02f;
				rb.transform.position += rb.velocity * 0.02f;
				foreach (var a in colliders.Where(c => c.gameObject == rb.gameObject && !c.isTrigger))
					foreach (var b in colliders.Where(c => !c.isTrigger && c.rigidbody == null))
						Sacar(rb, a, b);
			}

			var limites = colliders.ToDictionary(c => c, c =>
			{
				c.Limites(out var min, out var max);
				return (min, max);
			});
			var ahora = new HashSet<(Collider, Collider)>();
			foreach (var a in colliders)
				foreach (var b in colliders)
					if (a.gameObject != b.gameObject && Enumerable.Range(0, 3).All(k => limites[a].min[k] <= limites[b].max[k] && limites[b].min[k] <= limites[a].max[k]))
						ahora.Add((a, b));
			foreach (var (a, b) in ahora)
			{
				if (a.isTrigger || b.isTrigger)
					a.gameObject.Mandar(contactos.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter", b);
				else if (!contactos.Contains((a, b)))
				{
					var punto = Vector3.zero;
					for (int k = 0; k < 3; k++)
						punto[k] = (Math.Max(limites[a].min[k], limites[b].min[k]) + Math.Min(limites[a].max[k], limites[b].max[k])) / 2;
					a.gameObject.Mandar("OnCollisionEnter", new Collision { gameObject = b.gameObject, contacts = new[] { new ContactPoint { point = punto } } });
				}
			}
			foreach (var (a, b) in contactos)
				if (!ahora.Contains((a, b)) && (a.isTrigger || b.isTrigger) && colliders.Contains(a) && colliders.Contains(b))
					a.gameObject.Mandar("OnTriggerExit", b);
			contactos = ahora;
		}

		// Moves the rigidbody out of a solid collider along the shortest way and stops it that way.
		static void Sacar(Rigidbody rb, Collider a, Collider b)
		{
			a.Limites(out var amin, out var amax);
			b.Limites(out var bmin, out var bmax);
			var paso = Vector3.zero;
			int eje = 0;
			float mejor = float.MaxValue;
			for (int k = 0; k < 3; k++)
			{
				float arriba = bmax[k] - amin[k], abajo = amax[k] - bmin[k];
				if (arriba <= 0 || abajo <= 0)
					return;
				if (arriba < Math.Abs(mejor))
				{
					mejor = arriba;
					eje = k;
				}
				if (abajo < Math.Abs(mejor))
				{
					mejor = -abajo;
					eje = k;
				}
			}
			paso[eje] = mejor;
			rb.transform.position += paso;
			rb.velocity[eje] = 0;
		}

		internal static void Limpiar() => contactos.Clear();
	}

	// The host's side: levels, prefabs, input and frames of 0.02 s.
	public static class Engine
	{
		public static readonly List<GameObject> roots = new List<GameObject>();
		internal static Dictionary<string, Action> niveles = new Dictionary<string, Action>();
		internal static List<Object> destruir = new List<Object>();
		static List<Rutina> rutinas = new List<Rutina>();

		internal class Rutina
		{
			public MonoBehaviour duenyo;
			public IEnumerator pasos;
			public object espera;
			public float hasta;
		}

		public static void Level(string nombre, Action construir) => niveles[nombre] = construir;

		// Keeps a prefab out of the scene.
		public static GameObject Prefab(GameObject g)
		{
			roots.Remove(g);
			return g;
		}

		// Empties the scene and the clock, then loads the level.
		public static void Start(string nivel)
		{
			roots.Clear();
			rutinas.Clear();
			destruir.Clear();
			Input.ejes.Clear();
			Physics.Limpiar();
			Time.time = 0;
			Time.timeScale = 1;
			Application.LoadLevel(nivel);
		}

		public static void Axis(string nombre, float valor) => Input.ejes[nombre] = valor;
		public static void Press(string boton) => Input.botones.Add(boton);
		public static void Mouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);
		public static void Click() => Press("mouse 0");

		public static IEnumerable<GameObject> Scene() => roots.ToList().SelectMany(Arbol);
		static IEnumerable<GameObject> Arbol(GameObject g) => new[] { g }.Concat(g.transform.children.ToList().SelectMany(t => Arbol(t.gameObject)));
		internal static List<T> All<T>() => Scene().SelectMany(g => g.components.OfType<T>()).ToList();

		// Time.time is the time at the frame's start, so a wait begun in a frame ends in a later one.
		public static void Frame()
		{
			Time.time += 0.02f * Time.timeScale;
			// Start also runs here for disabled behaviours, unlike Unity, which calls it only once
			// a script is enabled.
			foreach (var b in All<MonoBehaviour>().Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			if (Time.timeScale > 0)
			{
				Mensaje("FixedUpdate");
				Physics.Paso();
			}
			Mensaje("Update");
			foreach (var a in All<Animation>())
				a.quedan -= 0.02f * Time.timeScale;
			foreach (var r in rutinas.Where(r => !(r.espera is WaitForEndOfFrame) && Time.time >= r.hasta).ToList())
				Seguir(r);
			foreach (var r in rutinas.Where(r => r.espera is WaitForEndOfFrame).ToList())
				Seguir(r);
			foreach (var o in destruir)
			{
				if (o is Component c)
					c.gameObject.components.Remove(c);
				else if (((GameObject)o).transform.padre == null)
					roots.Remove((GameObject)o);
				else
					((GameObject)o).transform.padre.children.Remove(((GameObject)o).transform);
			}
			var vivos = All<MonoBehaviour>();
			rutinas.RemoveAll(r => !vivos.Contains(r.duenyo));
			destruir.Clear();
			Input.botones.Clear();
		}

		static void Mensaje(string metodo)
		{
			foreach (var b in All<MonoBehaviour>().Where(b => b.enabled && b.started))
				Call(b, metodo);
		}

		internal static void Wake(GameObject g)
		{
			foreach (var b in Arbol(g).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => !b.awoken).ToList())
			{
				b.awoken = true;
				Call(b, "Awake");
			}
		}

		// Runs a coroutine up to its next wait.
		internal static void Seguir(Rutina r)
		{
			rutinas.Remove(r);
			if (!r.pasos.MoveNext())
				return;
			r.espera = r.pasos.Current;
			r.hasta = Time.time + ((r.espera as WaitForSeconds)?.segundos ?? 0);
			rutinas.Add(r);
		}

		internal static bool Call(object o, string metodo, object valor = null)
		{
			var m = o.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return false;
			m.Invoke(o, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { valor }, null);
			return true;
		}
	}
}
