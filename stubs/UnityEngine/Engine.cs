// Stand-in for the Unity engine's player loop and physics (no part of its API): holds the loaded
// scene's objects and sends each frame's messages to their scripts. A plain model, no physics engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static string[] sceneNames;
		internal static int next = -1;
		internal static bool quit;
		static Action<int> layout;

		/// <summary>Reads the saved PlayerPrefs and loads scene 0; build lays out a scene by its build index.</summary>
		public static void Start(string[] names, Action<int> build)
		{
			sceneNames = names;
			layout = build;
			quit = false;
			Time.time = 0;
			Time.timeScale = 1;
			PlayerPrefs.Load();
			objects.Clear();
			Load(0);
		}

		static void Load(int index)
		{
			objects.RemoveAll(o => !o.kept);
			Debug.logged.Clear();
			next = -1;
			Application.loadedLevel = index;
			Application.loadedLevelName = sceneNames[index];
			Time.timeSinceLevelLoad = 0;
			layout(index);
		}

		/// <summary>
		/// One frame; tap and touches are in screen pixels from the top left. A level load or quit
		/// takes effect at its end.
		/// </summary>
		public static bool Frame(Vector2? tap, Vector2[] touches, KeyCode[] keys)
		{
			GUI.tap = tap;
			GUI.drawn.Clear();
			Input.keys = keys;
			Input.touches = Array.ConvertAll(touches, t => new Touch { position = new Vector2(t.x, Screen.height - t.y) });
			foreach (MonoBehaviour b in Scripts())
				if (!b.started) { b.started = true; Send(b, "Start"); }
			if (Time.timeScale > 0)
			{
				foreach (MonoBehaviour b in Scripts()) Send(b, "FixedUpdate");
				foreach (GameObject o in objects.ToArray())
				{
					Rigidbody body = o.GetComponent<Rigidbody>();
					if (o.live && body) Move(body);
				}
			}
			foreach (MonoBehaviour b in Scripts()) Send(b, "Update");
			GameObject eye = objects.Find(o => o.live && o.GetComponent<Camera>());
			Camera.current = eye ? eye.GetComponent<Camera>() : null;
			foreach (MonoBehaviour b in Scripts()) Send(b, "OnWillRenderObject");
			foreach (MonoBehaviour b in Scripts())
			{
				GUI.matrix = Matrix4x4.identity;
				Send(b, "OnGUI");
			}
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			objects.RemoveAll(o => o.end <= Time.time);
			if (next >= 0 && !quit) Load(next);
			return !quit;
		}

		static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject o in objects)
				if (o.live) list.AddRange(o.components.OfType<MonoBehaviour>());
			return list;
		}

		/// <summary>Calls the script's method of that name, if it has one; what it throws is logged, as the console does.</summary>
		static void Send(MonoBehaviour script, string message, params object[] args)
		{
			MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try { if (method != null) method.Invoke(script, args); }
			catch (TargetInvocationException e) { Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
		}

		/// <summary>
		/// The body's speed along its forward axis changes by its wheels' motorTorque over their
		/// radius, less their brakeTorque over their radius (never past standstill), over its mass. It
		/// turns by the front wheels' steerAngle as a 3 m wheelbase would, each wheel's rpm follows
		/// the speed, and reaching a BoxCollider sends OnCollisionEnter to its scripts, once a contact.
		/// </summary>
		static void Move(Rigidbody body)
		{
			Transform t = body.transform;
			float dt = Time.deltaTime, force = 0, brake = 0, steer = 0;
			List<WheelCollider> wheels = new List<WheelCollider>();
			foreach (GameObject o in objects)
			{
				WheelCollider wheel = o.GetComponent<WheelCollider>();
				if (wheel && o.transform.parent == t) wheels.Add(wheel);
			}
			foreach (WheelCollider w in wheels)
			{
				force += w.motorTorque / w.radius;
				brake += w.brakeTorque / w.radius;
				if (Mathf.Abs(w.steerAngle) > Mathf.Abs(steer)) steer = w.steerAngle;
			}
			float speed = Vector3.Dot(body.velocity, t.forward) + force / body.mass * dt;
			float stop = brake / body.mass * dt;
			speed = speed > stop ? speed - stop : speed < -stop ? speed + stop : 0;
			t.localRotation = t.localRotation * Quaternion.Euler(0, speed * dt * steer / 3, 0);
			body.velocity = t.forward * speed;
			t.position = t.position + body.velocity * dt;
			foreach (WheelCollider w in wheels) w.rpm = speed * 60 / (2 * Mathf.PI * w.radius);
			foreach (GameObject o in objects.ToArray())
			{
				BoxCollider box = o.GetComponent<BoxCollider>();
				if (!box || !o.live) continue;
				Vector3 d = t.position - o.transform.position;
				if (Mathf.Abs(d.x) * 2 > box.size.x || Mathf.Abs(d.y) * 2 > box.size.y || Mathf.Abs(d.z) * 2 > box.size.z) body.touching.Remove(box);
				else if (body.touching.Add(box))
					foreach (MonoBehaviour script in body.gameObject.components.OfType<MonoBehaviour>())
						Send(script, "OnCollisionEnter", new Collision { gameObject = o });
			}
		}
	}
}
