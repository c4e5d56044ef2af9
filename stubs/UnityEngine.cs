// Stand-in for the Unity engine (UnityEngine): a plain replacement, not the engine. It holds only what the
// game's scripts call, and Host (Host.cs) runs the frames. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Any non-null object is true here; Unity also gives false for a destroyed one.
		/// </summary>
		public static implicit operator bool (Object o) => o != null;
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public List<Component> components = new List<Component>();

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public AudioSource audio => GetComponent<AudioSource>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public GUIText guiText => GetComponent<GUIText>();
		public GUITexture guiTexture => GetComponent<GUITexture>();

		/// <summary>
		/// Only sets the flag: OnEnable comes at the next Host.Frame and OnDisable never comes,
		/// whereas Unity calls them at once.
		/// </summary>
		public void SetActive (bool value) => activeSelf = value;

		public T AddComponent<T> () where T : Component, new()
		{
			// No Awake or OnEnable runs here, whereas Unity calls them during AddComponent; Host
			// sends OnEnable and Start at the next frame.
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T> () where T : class => components.OfType<T>().FirstOrDefault();
		public Component GetComponent (string type) => components.Find(c => c.GetType().Name == type);

		public static GameObject Find (string name) => Active().Find(o => o.name == name);
		public static GameObject FindGameObjectWithTag (string tag) => Active().Find(o => o.tag == tag);
		public static GameObject[] FindGameObjectsWithTag (string tag) => Active().FindAll(o => o.tag == tag).ToArray();
		static List<GameObject> Active () => Host.objects.FindAll(o => o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public AudioSource audio => gameObject.audio;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Animation animation => GetComponent<Animation>();

		public T GetComponent<T> () where T : class => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started, enableSent;

		public void Invoke (string method, float time) => Host.pending.Add((this, Time.time + time, method, null));
		public void CancelInvoke (string method) => Host.pending.RemoveAll(p => p.owner == this && p.method == method);
		public void StartCoroutine (System.Collections.IEnumerator routine) => Host.Step(this, routine);
	}

	// Rotations are Euler angles and a child's add to its parent's: exact while parents turn only about
	// the vertical axis, as every parent in these scenes does.
	public class Transform : Component
	{
		Transform parentTransform;
		Vector3 localPosition, localEuler;
		List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position, e = eulerAngles;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				eulerAngles = e;
			}
		}

		public int childCount => children.Count;
		public Transform GetChild (int index) => children[index];

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + Turn(parent.eulerAngles, localPosition, 1);
			set => localPosition = parent == null ? value : Turn(parent.eulerAngles, value - parent.position, -1);
		}

		public Vector3 eulerAngles
		{
			get => Wrap(parent == null ? localEuler : parent.eulerAngles + localEuler);
			set => localEuler = parent == null ? value : value - parent.eulerAngles;
		}

		public Vector3 localEulerAngles
		{
			get => Wrap(localEuler);
			set => localEuler = value;
		}

		public Vector3 forward => Turn(eulerAngles, Vector3.forward, 1);

		public void Rotate (Vector3 euler) => localEuler += euler;
		public void Rotate (float x, float y, float z) => Rotate(new Vector3(x, y, z));

		public void LookAt (Transform target)
		{
			Vector3 d = target.position - position;
			eulerAngles = new Vector3(-Angle(d.y, (float)Math.Sqrt(d.x * d.x + d.z * d.z)), Angle(d.x, d.z), 0);
		}

		static float Angle (float y, float x) => (float)Math.Atan2(y, x) * Mathf.Rad2Deg;
		static Vector3 Wrap (Vector3 e) => new Vector3((e.x % 360 + 360) % 360, (e.y % 360 + 360) % 360, (e.z % 360 + 360) % 360);

		// Unity's order: about z, then x, then y; sign -1 undoes it.
		static Vector3 Turn (Vector3 e, Vector3 v, int sign)
		{
			if (sign > 0)
			{
				return Axis(Axis(Axis(v, 2, e.z), 0, e.x), 1, e.y);
			}
			return Axis(Axis(Axis(v, 1, -e.y), 0, -e.x), 2, -e.z);
		}

		static Vector3 Axis (Vector3 v, int axis, float degrees)
		{
			float c = (float)Math.Cos(degrees * Mathf.Deg2Rad), s = (float)Math.Sin(degrees * Mathf.Deg2Rad);
			if (axis == 0)
			{
				return new Vector3(v.x, v.y * c - v.z * s, v.y * s + v.z * c);
			}
			if (axis == 1)
			{
				return new Vector3(v.x * c + v.z * s, v.y, v.z * c - v.x * s);
			}
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public float magnitude => (float)Math.Sqrt(Dot(this, this));

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);

		public static Vector3 MoveTowards (Vector3 from, Vector3 to, float step)
		{
			float d = Distance(from, to);
			return d <= step ? to : from + (to - from) * (step / d);
		}

		public override string ToString () => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public override string ToString () => $"({x:0.##}, {y:0.##})";
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString () => $"({x:0.##}, {y:0.##}, {width:0.##}, {height:0.##})";
	}

	public struct Color
	{
		public float r, g, b;

		public Color (float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
		}

		public static Color white => new Color(1, 1, 1);
		public static Color green => new Color(0, 1, 0);
		public static Color red => new Color(1, 0, 0);
		public override string ToString () => $"RGB({r}, {g}, {b})";
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)Math.PI / 180, Rad2Deg = 180 / (float)Math.PI;

		public static float Round (float f) => (float)Math.Round(f);
		public static float Clamp (float value, float min, float max) => Math.Max(min, Math.Min(max, value));
		public static float MoveTowards (float from, float to, float step) => Math.Abs(to - from) <= step ? to : from + Math.Sign(to - from) * step;
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int Range (int min, int max) => max <= min ? min : random.Next(min, max);
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280, whereas Unity reports the real screen width; sizes such as 0.1 × 1280 =
		/// 128 rest on it.
		/// </summary>
		public static int width = 1280;
	}

	public enum KeyCode
	{
		Escape
	}

	// The host fills these from the player's keys, buttons, axes and tilt.
	public static class Input
	{
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static HashSet<string> buttons = new HashSet<string>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 acceleration;

		public static bool GetKeyDown (KeyCode key) => keys.Contains(key);
		public static bool GetButton (string name) => buttons.Contains(name);
		/// <summary>
		/// Returns the stored value at once, without the smoothing Unity applies to keyboard axes.
		/// </summary>
		public static float GetAxis (string name) => axes.TryGetValue(name, out float value) ? value : 0;
	}

	// Int values kept in a text file in the working directory, as a phone keeps them between runs.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		/// <summary>
		/// Holds only ints, kept as key=value lines; SetInt rewrites the file on every call,
		/// whereas Unity writes on Save or on quitting.
		/// </summary>
		static Dictionary<string, int> All => values ??= File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt (string key) => All.TryGetValue(key, out int value) ? value : 0;
		public static bool HasKey (string key) => All.ContainsKey(key);

		public static void SetInt (string key, int value)
		{
			All[key] = value;
			File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll ()
		{
			All.Clear();
			File.Delete(file);
		}
	}

	public static class Application
	{
		public static int loadedLevel;

		public static void LoadLevel (int level) => Host.pendingLevel = level;
		/// <summary>
		/// Only raises Host.quit, which ends the console loop and any wait.
		/// </summary>
		public static void Quit () => Host.quit = true;
		/// <summary>
		/// Prints the address instead of opening it.
		/// </summary>
		public static void OpenURL (string url) => Console.WriteLine("Open page: " + url);
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioClip : Object
	{
		public AudioClip (string name)
		{
			this.name = name;
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;
		public AudioClip lastOneShot;

		/// <summary>
		/// Only sets flags and nothing sounds; isPlaying stays true until Stop, whereas Unity
		/// clears it when a clip ends.
		/// </summary>
		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
		public void PlayOneShot (AudioClip clip) => lastOneShot = clip;
	}

	public class Animation : Behaviour
	{
		public string playing;

		/// <summary>
		/// Records the name; nothing animates.
		/// </summary>
		public void Play (string name) => playing = name;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool freezeRotation;
	}

	// A box of the given size around its object, not turned with it.
	public class Collider : Component
	{
		public Vector3 size;
		public bool isTrigger;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public static class Physics
	{
		// The nearest box that the ray enters within distance; a box it starts inside is not hit.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			foreach (Collider box in Host.Live<Collider>())
			{
				float near = 0, far = distance;
				bool inside = true;
				for (int k = 0; k < 3; k++)
				{
					float low = box.transform.position[k] - box.size[k] / 2, high = low + box.size[k];
					inside &= origin[k] > low && origin[k] < high;
					float t1 = (low - origin[k]) / direction[k], t2 = (high - origin[k]) / direction[k];
					if (direction[k] == 0)
					{
						t1 = origin[k] < low || origin[k] > high ? float.PositiveInfinity : float.NegativeInfinity;
						t2 = float.PositiveInfinity;
					}
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (!inside && near <= far)
				{
					distance = near;
					hit.collider = box;
					hit.point = origin + direction * near;
				}
			}
			return hit.collider;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Draws nothing here; Unity draws the line in the editor's scene view.
		/// </summary>
		public static void DrawLine (Vector3 start, Vector3 end, Color color)
		{
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main => Host.Live<Camera>().Find(c => c.tag == "MainCamera");
	}

	public class GUIText : Behaviour
	{
		public int fontSize;
		public Vector2 pixelOffset;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}

	public class Texture2D : Object
	{
	}

	public class Terrain : Behaviour
	{
	}

	public class TerrainData : Object
	{
		public SplatPrototype[] splatPrototypes;
	}

	public class SplatPrototype
	{
		public Texture2D texture;
		public Vector2 tileSize;
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu (string menuName)
		{
		}
	}
}
