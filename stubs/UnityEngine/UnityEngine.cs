// Stand-in for Unity 4.3's UnityEngine, not Unity's code: only what the game's scripts and stubs/Player call,
// doing the engine's work the game rests on (scenes, messages, frames, Invoke, coroutines, 2D triggers, level loads, PlayerPrefs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		/// <summary>
		/// Only whole GameObjects can be destroyed here: marked at once, skipped by the rest of the
		/// frame's Update and Invoke calls, dropped from the scene at its end; Unity also destroys
		/// single components.
		/// </summary>
		public static void Destroy (Object obj) {
			var go = (GameObject)obj;
			go.destroyed = true;
			foreach (var child in go.transform.children) Destroy(child.gameObject);
		}
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var go = ((GameObject)original).Copy(null);
			go.transform.position = position;
			go.transform.localRotation = rotation;
			return go;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool destroyed, started;
		// made before the first level loads, it is an asset: in no scene
		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			if (Application.loadedLevelName != null) Engine.scene.Add(this);
		}
		public T AddComponent<T> () where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public T GetComponent<T> () where T : Component => components.OfType<T>().FirstOrDefault();
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public void SendMessage (string methodName, object value = null) {
			foreach (var c in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(c, methodName, value);
		}
		public static GameObject Find (string name) => Engine.scene.Find(g => g.name == name);
		public static GameObject[] FindGameObjectsWithTag (string tag) => Engine.scene.Where(g => g.tag == tag).ToArray();
		internal GameObject Copy (Transform parent) {
			var go = new GameObject(name) { tag = tag };
			go.transform.localPosition = transform.localPosition;
			go.transform.localRotation = transform.localRotation;
			go.transform.parent = parent;
			foreach (var c in components) if (c != transform) go.components.Add(c.CopyTo(go));
			foreach (var child in transform.children) child.gameObject.Copy(go.transform);
			go.SendMessage("Awake");
			return go;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		internal Component CopyTo (GameObject go) {
			var c = (Component)MemberwiseClone();
			c.gameObject = go;
			return c;
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Transform parent {
			get => parentTransform;
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}
		public Vector3 position {
			// Parent rotation and scale are ignored here; Unity applies both.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}
		public Transform Find (string name) => children.Find(c => c.name == name);
	}

	public class Behaviour : Component {}

	public class MonoBehaviour : Behaviour {
		public void Invoke (string methodName, float time) => Engine.jobs.Add(new Engine.Job { owner = this, method = methodName, due = Time.time + time });
		public void StartCoroutine (IEnumerator routine) => Engine.Step(new Engine.Job { owner = this, routine = routine });
	}

	// What the stand-in for the Unity player drives: the levels in the build, the scene, one frame.
	public static class Engine {
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static List<GameObject> scene = new List<GameObject>();
		internal static List<Job> jobs = new List<Job>();
		internal static string pendingLevel;
		static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

		internal class Job {
			public MonoBehaviour owner;
			public float due;
			public string method;
			public IEnumerator routine;
		}

		internal static void Call (Component c, string method, object value) {
			var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// A method that no component has is skipped silently, whereas Unity's SendMessage by
			// default logs an error when nothing receives it.
			m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length > 0 ? new[] { value } : null, null);
		}

		internal static void Step (Job job) {
			if (!job.routine.MoveNext()) return;
			// Any yield but WaitForSeconds waits one frame here, nested coroutines and
			// WaitForEndOfFrame included, which Unity handles otherwise.
			job.due = Time.time + (job.routine.Current is WaitForSeconds w ? w.seconds : 0);
			jobs.Add(job);
		}

		public static void Load (string level) {
			pendingLevel = null;
			scene.Clear();
			jobs.Clear();
			contacts.Clear();
			Application.loadedLevelName = level;
			levels[level]();
			foreach (var go in scene.ToArray()) go.SendMessage("Awake");
		}

		public static void Frame (float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			var now = scene.ToArray();
			foreach (var go in now) if (!go.started) { go.started = true; go.SendMessage("Start"); }
			foreach (var go in now) if (!go.destroyed) go.SendMessage("Update");
			foreach (var job in jobs.ToArray()) {
				if (job.due > Time.time || !jobs.Remove(job) || job.owner.gameObject.destroyed) continue;
				if (job.routine != null) Step(job); else Call(job.owner, job.method, null);
			}
			// Unity runs physics and its trigger messages before Update; this frame sends them
			// after Update, Invoke and coroutines.
			Triggers();
			scene.RemoveAll(g => g.destroyed);
			Input.released.Clear();
			Input.touches.Clear();
			if (pendingLevel != null) Load(pendingLevel);
		}

		static void Triggers () {
			var boxes = scene.Where(g => !g.destroyed).Select(g => g.GetComponent<BoxCollider2D>()).Where(b => b != null).ToList();
			var touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < boxes.Count; i++) {
				for (int j = i + 1; j < boxes.Count; j++) {
					BoxCollider2D a = boxes[i], b = boxes[j];
					Vector3 pa = a.transform.position, pb = b.transform.position;
					// Every box pair with a Rigidbody2D on either side counts, isTrigger or not,
					// as axis-aligned boxes without rotation or scale, and no OnTriggerStay2D is
					// sent; Unity needs a trigger collider and sends stay messages.
					if ((a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null)
						&& Math.Abs(pa.x - pb.x) * 2 < a.size.x + b.size.x && Math.Abs(pa.y - pb.y) * 2 < a.size.y + b.size.y) touching.Add((a, b));
				}
			}
			foreach (var (a, b) in touching.Except(contacts)) Tell(a, b, "OnTriggerEnter2D");
			foreach (var (a, b) in contacts.Except(touching)) {
				if (!a.gameObject.destroyed && !b.gameObject.destroyed) Tell(a, b, "OnTriggerExit2D");
			}
			contacts = touching;
		}

		static void Tell (BoxCollider2D a, BoxCollider2D b, string message) {
			a.gameObject.SendMessage(message, b);
			b.gameObject.SendMessage(message, a);
		}
	}

	public static class Application {
		public static string loadedLevelName;
		public static void LoadLevel (string name) => Engine.pendingLevel = name;
	}

	public static class Time {
		public static float time, deltaTime, timeScale = 1f;
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Collider2D : Behaviour {}
	public class BoxCollider2D : Collider2D { public Vector2 size = new Vector2(1f, 1f); }

	public class Rigidbody2D : Component {
		public Vector2 position => transform.position;
		/// <summary>
		/// Moves at once; Unity moves the body during the next physics step.
		/// </summary>
		public void MovePosition (Vector2 position) => transform.position = new Vector3(position.x, position.y, transform.position.z);
	}

	public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow, Space, Mouse0 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	// Set by the host for one frame.
	public static class Input {
		public static List<KeyCode> released = new List<KeyCode>();
		public static List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition;
		public static bool GetKeyUp (KeyCode key) => released.Contains(key);
		public static bool GetMouseButtonUp (int button) => button == 0 && released.Contains(KeyCode.Mouse0);
		public static int touchCount => touches.Count;
		public static Touch GetTouch (int index) => touches[index];
	}

	// Kept in a file in the working folder, a key and its value a line.
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;
		static Dictionary<string, string> Prefs => prefs ??= File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
		public static string GetString (string key, string defaultValue) => Prefs.TryGetValue(key, out var v) ? v : defaultValue;
		public static int GetInt (string key, int defaultValue) => int.TryParse(GetString(key, null), out var v) ? v : defaultValue;
		/// <summary>
		/// Writes the file on every set; Unity writes on quit or PlayerPrefs.Save.
		/// </summary>
		public static void SetString (string key, string value) { Prefs[key] = value; Save(); }
		public static void SetInt (string key, int value) => SetString(key, value.ToString());
		public static void DeleteAll () { Prefs.Clear(); Save(); }
		static void Save () => File.WriteAllLines(file, Prefs.Select(p => p.Key + "\t" + p.Value));
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public float magnitude => (float)Math.Sqrt(x * x + y * y);
		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator * (Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static implicit operator Vector2 (Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3 (Vector2 v) => new Vector3(v.x, v.y);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up => new Vector3(0f, 1f, 0f);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion identity => default;
		public static Quaternion Euler (float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
	}

	public static class Mathf {
		public static float Abs (float f) => Math.Abs(f);
	}

	public class Random {
		static System.Random random = new System.Random();
		public static int seed { set => random = new System.Random(value); }
		/// <summary>
		/// The max is never returned here, while Unity's float Range can return it.
		/// </summary>
		public static float Range (float min, float max) => min + (float)random.NextDouble() * (max - min);
		public static int Range (int min, int max) => random.Next(min, max);
	}

	public static class Debug {
		public static void Log (object message) => Console.Error.WriteLine(message);
	}

	public class Camera : Behaviour {
		public static Camera main => Engine.scene.Find(g => g.tag == "MainCamera")?.GetComponent<Camera>();
		// one pixel a unit, the screen's origin at the camera
		public Vector3 ScreenToWorldPoint (Vector3 position) => position + transform.position;
	}

	public class Sprite : Object {}
	public class Material : Object {}
	public class RuntimeAnimatorController : Object {}
	public class Renderer : Component { public Material material; }
	public class SpriteRenderer : Renderer { public Sprite sprite; }
	public class Animator : Behaviour { public RuntimeAnimatorController runtimeAnimatorController; }

	public class ParticleSystem : Component {
		public int maxParticles;
		public float emissionRate;
		public bool isPlaying = true;
		public void Stop () => isPlaying = false;
	}

	public class AudioClip : Object {
		public float length;
		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public class AudioSource : Behaviour {
		public float pitch = 1f;
		public AudioClip played; // the last clip played, for the host
		/// <summary>
		/// Only records the clip; pitch has no effect here.
		/// </summary>
		public void PlayOneShot (AudioClip clip) => played = clip;
	}

	public class Mesh : Object {
		public Vector3[] vertices, normals;
		public Vector2[] uv;
		public int[] triangles;
	}
	public class MeshFilter : Component { public Mesh mesh; }
	public class MeshRenderer : Renderer {}
	public class MeshCollider : Component {}

	public class Texture2D : Object {
		public int width, height;
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent (Type type) {} }
	public class ExecuteInEditMode : Attribute {}
}
