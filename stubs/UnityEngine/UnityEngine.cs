// Stand-in for the Unity engine's scripting API (UnityEngine, Unity 4): not a rebuild, only the
// types and members that src/ and example/ call. Engine.cs runs them; nothing is rendered.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		/// <summary>
		/// Only null gives false here, unlike Unity, where a destroyed object also tests false.
		/// </summary>
		public static implicit operator bool(Object o) { return o != null; }
		/// <summary>The object stays when the next scene loads.</summary>
		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }
		/// <summary>The object leaves the scene at the end of the frame t seconds on.</summary>
		public static void Destroy(Object obj, float t) { ((GameObject)obj).end = Time.time + t; }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
	}

	public class MonoBehaviour : Component { internal bool started; }

	public class ExecuteInEditMode : Attribute { }

	public class GameObject : Object
	{
		public Transform transform;
		internal List<Component> components = new List<Component>();
		bool on = true;
		internal bool kept;
		internal float end = float.MaxValue;
		public bool active { get { return on; } }
		internal bool live { get { return on && (!transform.parent || transform.parent.gameObject.live); } }

		/// <summary>Like the engine, a new object joins the loaded scene.</summary>
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public void SetActive(bool value) { on = value; }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>
		/// Unlike Unity, no Awake or OnEnable is sent when a component is added; Engine sends only
		/// Start, on the next frame.
		/// </summary>
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
	}

	public class Transform : Component
	{
		/// <summary>
		/// A plain field: setting it keeps localPosition, so the world position shifts with the new
		/// parent, unlike Unity's transform.parent, which keeps the world position.
		/// </summary>
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Quaternion rotation { get { return parent ? parent.rotation * localRotation : localRotation; } }
		public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }
		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

		public Vector3 position
		{
			get { return parent ? parent.position + parent.rotation * localPosition : localPosition; }
			set { localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value; }
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3(0, 0, 0);
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public override string ToString() { return string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		/// <summary>Degrees, applied about z, then x, then y, as the engine does.</summary>
		public static Quaternion Euler(float x, float y, float z) { return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z); }

		static Quaternion Axis(float ax, float ay, float az, float degrees)
		{
			double half = degrees * Mathf.PI / 360;
			float s = (float)Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	/// <summary>Only the translation and scale that GUI.matrix applies to rects.</summary>
	public struct Matrix4x4
	{
		public Vector3 position, scale;
		public static readonly Matrix4x4 identity = TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) { return new Matrix4x4 { position = pos, scale = s }; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
		public override string ToString() { return string.Format("({0:0}, {1:0}, {2:0}x{3:0})", x, y, width, height); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Clamp(float f, float min, float max) { return Math.Max(min, Math.Min(max, f)); }
		public static float Repeat(float t, float length) { return t - (float)Math.Floor(t / length) * length; }
		public static float MoveTowards(float from, float to, float step) { return Math.Abs(to - from) <= step ? to : from + Math.Sign(to - from) * step; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 960×640 here; in Unity these report the real screen size.
		/// </summary>
		public static int width = 960, height = 640;
	}

	/// <summary>
	/// No renderer: DrawTexture and Button record what was drawn, by name and rect after matrix, and
	/// a Button is pressed when this frame's tap lands in its rect, which uses the tap up.
	/// </summary>
	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static List<string> drawn = new List<string>();
		internal static Vector2? tap;

		static Rect Place(Rect r)
		{
			return new Rect(r.x * matrix.scale.x + matrix.position.x, r.y * matrix.scale.y + matrix.position.y, r.width * matrix.scale.x, r.height * matrix.scale.y);
		}

		public static void DrawTexture(Rect r, Texture texture) { drawn.Add("texture " + (texture ? texture.name : "none") + " " + Place(r)); }

		public static bool Button(Rect r, string text, GUIStyle style)
		{
			r = Place(r);
			drawn.Add("button " + style.name + (style.normal.background ? " [" + style.normal.background.name + "]" : "") + (text == "" ? "" : " \"" + text + "\"") + " " + r);
			if (tap == null || !r.Contains(tap.Value)) return false;
			tap = null;
			return true;
		}
	}

	public class GUISkin : Object { public GUIStyle[] customStyles; }
	public class GUIStyle { public string name; public GUIStyleState normal = new GUIStyleState(); }
	public class GUIStyleState { public Texture2D background; }
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class AudioClip : Object { public float length; }

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float pitch = 1;
		public bool isPlaying;
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1); }
		public void PlayOneShot(AudioClip c, float volume) { Console.WriteLine("sound: " + name + " plays " + c.name + " once at volume " + volume); }
		public void Play() { isPlaying = true; Console.WriteLine("sound: " + name + " plays " + clip.name); }
		public void Stop() { isPlaying = false; Console.WriteLine("sound: " + name + " stops " + clip.name); }
	}

	public static class Application
	{
		public static int loadedLevel;
		public static string loadedLevelName;
		public static void LoadLevel(int index) { Console.WriteLine("LoadLevel " + index + " (" + Engine.sceneNames[index] + ")"); Engine.next = index; }
		/// <summary>
		/// An unknown name gives index -1 and throws IndexOutOfRangeException here, where Unity
		/// logs an error and loads nothing.
		/// </summary>
		public static void LoadLevel(string name) { LoadLevel(Array.IndexOf(Engine.sceneNames, name)); }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		public static void Quit() { Console.WriteLine("Quit"); Engine.quit = true; }
		public static void CaptureScreenshot(string file, int size) { Console.WriteLine("CaptureScreenshot " + file + " at " + size + "x"); }
	}

	/// <summary>Kept in memory; Save writes them to PlayerPrefs.txt in the working folder, read at start.</summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> keys = new Dictionary<string, int>();
		public static void SetInt(string key, int value) { keys[key] = value; }
		public static int GetInt(string key) { int v; return keys.TryGetValue(key, out v) ? v : 0; }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> k in keys) lines.Add(k.Key + "=" + k.Value);
			File.WriteAllLines(file, lines);
		}

		internal static void Load()
		{
			keys.Clear();
			if (!File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file)) keys[line.Split('=')[0]] = int.Parse(line.Split('=')[1]);
		}
	}

	public static class Time
	{
		public static float time, timeScale = 1, timeSinceLevelLoad, fixedDeltaTime = 0.02f;
		/// <summary>
		/// Every frame here is one fixed step of 0.02 s times timeScale; in Unity, deltaTime
		/// outside FixedUpdate follows the real frame time.
		/// </summary>
		public static float deltaTime { get { return fixedDeltaTime * timeScale; } }
	}

	/// <summary>
	/// Only Z exists here, unlike Unity's full KeyCode list, so any other key name fails to parse.
	/// </summary>
	public enum KeyCode { Z }
	public struct Touch { public Vector2 position; }

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		internal static KeyCode[] keys = new KeyCode[0];
		public static bool GetKey(KeyCode key) { return Array.IndexOf(keys, key) >= 0; }
	}

	public static class Debug
	{
		internal static HashSet<string> logged = new HashSet<string>();
		/// <summary>Each distinct message once a scene, as the console's Collapse shows it.</summary>
		public static void Log(object message) { if (logged.Add(message.ToString())) Console.WriteLine("log: " + message); }
	}

	public class Camera : Component { public static Camera current; }

	public class Rigidbody : Component
	{
		public Vector3 velocity, centerOfMass;
		public float mass = 1;
		internal HashSet<BoxCollider> touching = new HashSet<BoxCollider>();
	}

	public class BoxCollider : Component { public Vector3 size = new Vector3(1, 1, 1); }
	public class Collision { public GameObject gameObject; }
	public struct JointSpring { public float spring, damper; }
	public struct WheelFrictionCurve { public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness; }
	public struct WheelHit { public Vector3 point; }

	public class WheelCollider : Component
	{
		public float motorTorque, brakeTorque, steerAngle, radius = 0.5f, suspensionDistance, mass, rpm;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction, sidewaysFriction;

		/// <summary>The ground is flat and always under the wheel, one radius below its centre.</summary>
		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit { point = transform.position - transform.up * radius };
			return true;
		}
	}
}
