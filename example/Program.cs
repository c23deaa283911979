// The start: does the engine's part. It lays out the scenes in build order as the editor would,
// with named placeholders for the textures and clips, loads scene 0 and runs frames from typed
// commands, one a line, until the input ends or the game quits.
using System;
using System.IO;
using UnityEngine;
using UnityStandardAssets.Water;

public static class Program
{
	/// <summary>
	/// Printed when a line has an unknown first word or fails to parse; X and Y are pixels of the
	/// 960×640 screen, counted from the top left.
	/// </summary>
	const string usage = "commands: tap X Y | hold N X Y [X Y ...] | key K N | run N | look (screen pixels from the top left)";
	/// <summary>
	/// One skin for every scene; customStyles follow this list's order, so index 0 is "locked" and
	/// 9 is "level", the two levels.cs uses.
	/// </summary>
	static readonly GUISkin skin = new GUISkin { customStyles = Array.ConvertAll("locked,menu,restart,resume,pause,play,rate,more games,levels,level,quit".Split(','), n => new GUIStyle { name = n }) };
	/// <summary>
	/// Indexed by level number less one; Game starts the truck 30 m before each entry, along z
	/// except in scene3.
	/// </summary>
	static readonly float[] finishLines = { -409, -242, -220, 19, -820, 200, 1040, 440, 2655.3f, 4998 };

	static void Main()
	{
		Run(Console.In);
	}

	/// <summary>
	/// Engine.Start clears the objects and reloads saved PlayerPrefs, so every call starts afresh
	/// at the menu with saved progress kept.
	/// </summary>
	public static void Run(TextReader input)
	{
		// Build indices are 0 menu, 1 levels and 2 to 11 for scene1 to scene10; Layout passes
		// index 6, scene5, to Game as 5.
		Engine.Start(new[] { "menu", "levels", "scene1", "scene2", "scene3", "scene4", "scene5", "scene6", "scene7", "scene8", "scene9", "scene10" }, Layout);
		bool running = true;
		string line;
		// running is tested first, so no line is read after a frame has quit.
		while (running && (line = input.ReadLine()) != null)
		{
			// Repeated spaces give no empty words. A blank line leaves words empty and words[0]
			// throws IndexOutOfRangeException, a bad number throws FormatException and an unknown
			// key name ArgumentException; each prints usage and reading goes on, while any other
			// exception ends Run.
			try { running = Command(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) { Console.WriteLine(usage); }
		}
	}

	static bool Command(string[] words)
	{
		KeyCode[] none = new KeyCode[0];
		switch (words[0])
		{
			case "tap":
				// One frame in which the point is both the GUI tap, which can press a Button, and
				// the only touch, so the wheel and pedals feel it for that frame too.
				Vector2 point = new Vector2(float.Parse(words[1]), float.Parse(words[2]));
				return Engine.Frame(point, new[] { point }, none);
			case "hold":
				// Words after the count are X Y pairs; integer division drops an odd last number,
				// so "hold 5 1 2 3" has 5 words and (5 - 2) / 2 = 1 touch. A bare "hold" gives (1
				// - 2) / 2 = 0, then words[1] throws.
				Vector2[] touches = new Vector2[(words.Length - 2) / 2];
				for (int i = 0; i < touches.Length; i++) touches[i] = new Vector2(float.Parse(words[2 + 2 * i]), float.Parse(words[3 + 2 * i]));
				// Held touches bring no tap, so they never press a GUI Button.
				return Frames(int.Parse(words[1]), touches, none);
			case "key":
				// Case is ignored, so "key z 3" holds Z for 3 frames.
				return Frames(int.Parse(words[2]), new Vector2[0], new[] { (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true) });
			case "run":
				return Frames(int.Parse(words[1]), new Vector2[0], none);
			case "look":
				Look();
				return true;
		}
		Console.WriteLine(usage);
		return true;
	}

	/// <summary>
	/// Returns false at the first frame that quits, which stops Run; a count of 0 or less runs no
	/// frame.
	/// </summary>
	static bool Frames(int count, Vector2[] touches, KeyCode[] keys)
	{
		for (int i = 0; i < count; i++)
			if (!Engine.Frame(null, touches, keys)) return false;
		return true;
	}

	/// <summary>What the last frame drew; in a game scene also the truck and jCar's read-outs.</summary>
	static void Look()
	{
		// Engine.Frame clears this list at its start, so only the latest frame shows.
		foreach (string drawn in GUI.drawn) Console.WriteLine(drawn);
		GameObject truck = Engine.objects.Find(o => o.GetComponent<jCar>());
		jCar car = truck ? truck.GetComponent<jCar>() : null;
		// Menu scenes have no jCar; started is set when Engine sends Start, so a game scene shows
		// no read-out before its first frame.
		if (!car || !car.started) return;
		Console.WriteLine(string.Format("truck at {0}: {1:0.0} km/h, gear {2}, {3:0} rpm, engine {4}, {5:0.0} m driven", truck.transform.position,
			car.CurrentSpeed, car.CurrentGear, car.MotorRPM, car.MotorRunning ? "running" : "off", car.TotalDistance));
	}

	/// <summary>
	/// Textures and clips carry only a name, which appears in the drawn and sound lines.
	/// </summary>
	static T Named<T>(string name) where T : UnityEngine.Object, new()
	{
		T named = new T();
		named.name = name;
		return named;
	}

	/// <summary>
	/// Engine calls this on each load, after dropping the objects not kept.
	/// </summary>
	static void Layout(int index)
	{
		if (index == 0)
		{
			GameObject o = new GameObject("menu");
			o.AddComponent<AudioSource>();
			menu script = o.AddComponent<menu>();
			script.skin = skin;
			script.button = Named<AudioClip>("button click");
			// The only clip given a length; every other one keeps 0.
			script.button.length = 0.3f;
			script.Background = Named<Texture>("menu background");
		}
		else if (index == 1)
		{
			GameObject o = new GameObject("level select");
			o.AddComponent<background>().Background = Named<Texture>("banner");
			o.AddComponent<levels>().skin = skin;
		}
		else
		{
			Game(index - 1);
		}
	}

	/// <summary>The truck starts 30 m before scene n's finish line, facing it, with the obstacle engel off to its right.</summary>
	static void Game(int n)
	{
		// Each frame, Engine makes the first live object with a Camera Camera.current.
		GameObject eye = new GameObject("camera");
		eye.AddComponent<Camera>();
		eye.AddComponent<screenshot>();
		AdmobVNTIS_Interstitial ad = new GameObject("ad").AddComponent<AdmobVNTIS_Interstitial>();

		GameObject truck = new GameObject("truck");
		// n runs from 1 to 10; for scene1 the line is -409, so the truck starts at z -439 facing
		// +z.
		float line = finishLines[n - 1];
		// scene3's line runs along -x; scene8's also needs a height above 228.
		truck.transform.position = n == 3 ? new Vector3(line + 30, 0, 0) : new Vector3(0, n == 8 ? 230 : 0, line - 30);
		// Euler(0, -90, 0) turns forward from +z to -x, towards scene3's line at x -220 from x
		// -190.
		truck.transform.localRotation = Quaternion.Euler(0, n == 3 ? -90 : 0, 0);
		// Engine.Move divides the wheels' torque over radius by this mass at every step, so it
		// sets how quickly the truck gains and loses speed.
		truck.AddComponent<Rigidbody>().mass = 1500;
		truck.AddComponent<AudioSource>().clip = Named<AudioClip>("engine");
		jCar car = truck.AddComponent<jCar>();
		car.wheelFR = Wheel(truck, "wheel FR", 1, 1.5f);
		car.wheelFL = Wheel(truck, "wheel FL", -1, 1.5f);
		car.wheelBR = Wheel(truck, "wheel BR", 1, -1.5f);
		car.wheelBL = Wheel(truck, "wheel BL", -1, -1.5f);

		GameObject set1 = new GameObject("steering wheel");
		car.direksiyon = set1.AddComponent<Direction>();
		car.direksiyon.wheel = Named<Texture2D>("steering wheel");
		// Rects are in the 480×320 layout; this one covers pixels 800 to 920 across and 380 to 620
		// down on the 960×640 screen.
		GameObject set2 = Pedal(car, "gas pedal", true, new Rect(400, 190, 60, 120));
		GameObject set3 = Pedal(car, "brake pedal", false, new Rect(330, 210, 60, 100));
		GameObject set4 = new GameObject("gear button");
		vites gear = set4.AddComponent<vites>();
		gear.car = car;
		gear.ileri = Named<Texture2D>("forward");
		gear.geri = Named<Texture2D>("reverse");
		gear.vitesstyle = new GUIStyle { name = "gear" };

		// Both scripts get the same four control objects, skin and ad object.
		finishScript finish = truck.AddComponent<finishScript>();
		gameOver over = truck.AddComponent<gameOver>();
		finish.set1 = over.set1 = set1;
		finish.set2 = over.set2 = set2;
		finish.set3 = over.set3 = set3;
		finish.set4 = over.set4 = set4;
		finish.skin = over.skin = skin;
		finish.x = over.x = ad;
		finish.levelbox = Named<Texture>("level clear box");
		over.Paused = Named<Texture>("pause box");
		over.GameOverbox = Named<Texture>("game over box");
		// For scene1 this puts engel at (6, 0, -424) and the crate at (-6, 0, -424).
		Obstacle(truck, "engel", 6);
		Obstacle(truck, "crate", -6);

		GameObject water = new GameObject("water");
		water.AddComponent<PlanarReflection>();
		water.AddComponent<WaterBase>();
		GameObject tile = new GameObject("water tile");
		tile.transform.parent = water.transform;
		tile.AddComponent<WaterTile>();
	}

	/// <summary>
	/// The parent is set before localPosition, so the offset follows the truck's turned axes.
	/// </summary>
	static Transform Wheel(GameObject truck, string name, float x, float z)
	{
		GameObject wheel = new GameObject(name);
		wheel.transform.parent = truck.transform;
		wheel.transform.localPosition = new Vector3(x, -0.5f, z);
		return wheel.transform;
	}

	static GameObject Pedal(jCar car, string name, bool gas, Rect area)
	{
		GameObject o = new GameObject(name);
		pedal script = o.AddComponent<pedal>();
		script.car = car;
		script.gas = gas;
		script.area = area;
		script.pedaltexture = Named<Texture2D>(name);
		return o;
	}

	/// <summary>A 4 m box, 15 m ahead of the truck and side metres to its right.</summary>
	static void Obstacle(GameObject truck, string name, float side)
	{
		GameObject o = new GameObject(name);
		// Rotating the offset keeps "ahead" and "right" tied to the heading: in scene3, turned
		// -90°, (6, 0, 15) becomes (-15, 0, 6).
		o.transform.position = truck.transform.position + truck.transform.rotation * new Vector3(side, 0, 15);
		// Engine.Move counts the box as reached when the truck's centre is within half its size on
		// every axis, here 2 m.
		o.AddComponent<BoxCollider>().size = new Vector3(4, 4, 4);
	}
}
