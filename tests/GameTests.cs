/*
 * Drives the game through Program.Run with command text, checks the console output it captures,
 * and reads component state from Engine.objects between or after runs. Every Play restarts the
 * engine at the menu and reloads PlayerPrefs.txt, which the constructor deletes, so saved progress
 * carries only between runs of one test. Capture swaps Console.Out for one call, Step runs more
 * frames on whatever scene the last Play left loaded, and FinishAt and Find build on both.
 * Parallel tests are turned off because the engine, the console and the prefs file are shared
 * static state.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job through the start's command reader, then the rules they rest on. Taps are pixels of 960×640.</summary>
public class GameTests
{
	/// <summary>
	/// The first tap is the menu's button that loads level select; the second lands on level 1's
	/// button, which spans x 96 to 230 and y 192 to 320. Each tap is one frame and a load takes
	/// effect at the frame's end, so the next tap already sees the new scene.
	/// </summary>
	const string ToScene1 = "tap 200 200\ntap 150 200\n";
	/// <summary>
	/// Pixels inside the gas and brake pedals, for appending to a count: "hold 300" + Gas holds the
	/// gas for 300 frames.
	/// </summary>
	const string Gas = " 860 500", Brake = " 720 500";

	public GameTests()
	{
		// xUnit builds a new instance for each test, so every test starts with no level saved.
		File.Delete("PlayerPrefs.txt");
	}

	static string Capture(Action run)
	{
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try { run(); }
		finally { Console.SetOut(console); }
		// Dropping \r lets the expected strings use \n on any platform.
		return output.ToString().Replace("\r", "");
	}

	static string Play(string commands)
	{
		return Capture(() => Program.Run(new StringReader(commands)));
	}

	static T Find<T>() where T : Component
	{
		// Throws when no object in the loaded scene has a T.
		return Engine.objects.Select(o => o.GetComponent<T>()).First(c => c != null);
	}

	static string Step(int frames)
	{
		// Frame's result is ignored, so frames go on even after a quit.
		return Capture(() => { for (int i = 0; i < frames; i++) Engine.Frame(null, new Vector2[0], new KeyCode[0]); });
	}

	/// <summary>Loads the scene with its truck put at that position before its scripts start, and runs one frame.</summary>
	static finishScript FinishAt(string scene, float x, float y, float z)
	{
		// Starts at the menu. LoadLevel only sets the next index, so the first Step loads the
		// scene at its end, the position is set before Start is sent to the scene's scripts, and
		// the second Step runs the scene's first frame.
		Play("");
		Capture(() => Application.LoadLevel(scene));
		Step(1);
		Find<jCar>().transform.position = new Vector3(x, y, z);
		Step(1);
		return Find<finishScript>();
	}

	static string Loads(string output)
	{
		// Build indices in load order, for example "1 2" for ToScene1.
		return string.Join(" ", Regex.Matches(output, @"LoadLevel (\d+)").Select(m => m.Groups[1].Value));
	}

	static Match Readout(string output)
	{
		// Groups 1 to 3 are the position, then km/h, gear, rpm, engine state and metres driven;
		// Last takes the newest look.
		return Regex.Matches(output, @"truck at \((\S+), (\S+), (\S+)\): (\S+) km/h, gear (\d+), (\d+) rpm, engine (\w+), (\S+) m driven").Last();
	}

	[Fact]
	public void MainMenu()
	{
		// The quitting tap's frame ends Run, so the final look is never read.
		string output = Play("run 1\nlook\ntap 200 300\ntap 200 400\ntap 50 580\nlook");
		Assert.Contains("texture menu background (0, 0, 960x640)", output);
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.pelvivel.monster.offroad.truck.driver", output);
		Assert.Contains("OpenURL https://play.google.com/store/search?q=pelvivel&c=apps", output);
		Assert.EndsWith("Quit\nsound: menu plays button click once at volume 5", output.Trim());
		Assert.Contains("LoadLevel 1 (levels)\nsound: click plays button click once at volume 5", Play("tap 200 200"));
	}

	[Fact]
	public void BannerOnLevelSelect()
	{
		Assert.Contains("texture banner (0, 0, 960x128)", Play("tap 200 200\nrun 1\nlook"));
	}

	[Fact]
	public void LevelSelectOpensUnlockedLevelsAcrossStarts()
	{
		// Level 2's button at (300, 250) is locked on the first start, so nothing loads; 300
		// frames of gas reach scene1's finish, which saves the key the second start reads.
		string first = Play("tap 200 200\ntap 300 250\n" + ToScene1 + "hold 300" + Gas);
		Assert.DoesNotContain("(scene2)", first);
		Assert.Contains("LoadLevel 2 (scene1)", first);
		string again = Play("tap 200 200\nrun 1\nlook\ntap 300 250\ntap 450 250");
		Assert.Contains("button level \"2\"", again);
		Assert.Contains("LoadLevel 3 (scene2)", again);
	}

	[Fact]
	public void SteeringWheelTurnsFrontWheelsAndComesBack()
	{
		// (60, 480) is layout point (30, 240), 50 left of the wheel's centre at x 80, so the angle
		// is 50 / 60 ≈ 0.83 to the left; (260, 480) gives -0.83.
		Play(ToScene1 + "hold 5 60 480");
		Assert.True(Find<WheelCollider>().steerAngle < 0);
		Play(ToScene1 + "hold 5 260 480");
		Assert.True(Find<WheelCollider>().steerAngle > 0);
		// Let go, the angle eases back by 4 × 0.02 = 0.08 a frame, so 0.83 reaches 0 within 11 of
		// the 20 frames.
		Play(ToScene1 + "hold 5 260 480\nrun 20");
		Assert.Equal(0, Find<WheelCollider>().steerAngle);
	}

	[Fact]
	public void GearButtonSwitchesReverse()
	{
		Assert.Contains("button gear [reverse]", Play(ToScene1 + "tap 850 200\nrun 1\nlook"));
		Assert.True(Find<jCar>().geri);
		Assert.Contains("button gear [forward]", Play(ToScene1 + "tap 850 200\ntap 850 200\nrun 1\nlook"));
		Assert.False(Find<jCar>().geri);
	}

	[Fact]
	public void DriveShiftsSoundsBrakesAndSteers()
	{
		string output = Play(ToScene1 + "hold 150" + Gas + "\nlook");
		Match driving = Readout(output);
		Assert.True(float.Parse(driving.Groups[4].Value) > 20);
		Assert.True(int.Parse(driving.Groups[5].Value) >= 2);
		Assert.Contains("sound: truck plays engine", output);
		Assert.True(Find<AudioSource>().pitch > 1);
		output = Play(ToScene1 + "hold 150" + Gas + "\nhold 60" + Brake + "\nlook\nhold 250" + Brake + "\nlook");
		Match braked = Readout(output);
		Assert.Equal("0.0", braked.Groups[4].Value);
		Assert.Equal("1", braked.Groups[5].Value);
		Assert.Contains("sound: truck stops engine", output);
		Assert.Equal("off", braked.Groups[7].Value);
		// Two pairs give two touches in each frame: the gas and the wheel held to the left.
		Play(ToScene1 + "hold 100" + Gas + " 60 480");
		Assert.True(Find<jCar>().transform.position.x < -0.1f);
	}

	[Fact]
	public void ReadoutsMatchTheDrive()
	{
		Match look = Readout(Play(ToScene1 + "hold 120" + Gas + "\nlook"));
		// Scene1's truck starts at z -439 facing +z, so z + 439 is the distance along its straight
		// path.
		float moved = float.Parse(look.Groups[3].Value) + 439;
		Assert.InRange(float.Parse(look.Groups[8].Value), moved - 0.5f, moved + 0.5f);
		// km/h is metres a second times 3.6.
		Assert.Equal(Find<Rigidbody>().velocity.magnitude * 3.6f, float.Parse(look.Groups[4].Value), 0.1f);
		Assert.Equal("running", look.Groups[7].Value);
	}

	[Fact]
	public void LevelClearSavesKeyFreezesAndOffersItsButtons()
	{
		string output = Play(ToScene1 + "hold 300" + Gas + "\nlook");
		Assert.Contains("log: interstitial ad would show", output);
		Assert.Contains("texture level clear box", output);
		Assert.DoesNotContain("steering wheel", output.Substring(output.LastIndexOf("texture level clear box")));
		// timeScale is static and outlives the run; Engine.Start sets it back to 1 for the next
		// Play.
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("sahne2=1", File.ReadAllText("PlayerPrefs.txt").Trim());
		output = Play(ToScene1 + "hold 300" + Gas + "\ntap 450 480\nhold 300" + Gas + "\ntap 300 480\n" + ToScene1 + "hold 300" + Gas + "\ntap 600 480\nrun 1\nlook");
		// ToScene1 gives 1 2, the clear box's (450, 480) restarts (2), its (300, 480) goes to the
		// menu (0), ToScene1 gives 1 2 again and (600, 480) opens level select (1).
		Assert.Equal("1 2 2 0 1 2 1", Loads(output));
		Assert.Contains("button level \"2\"", output);
	}

	[Fact]
	public void PauseResumesRestartsAndGoesToMenu()
	{
		string output = Play(ToScene1 + "tap 900 100\nrun 1\nlook");
		Assert.Contains("log: interstitial ad would show", output);
		Assert.Contains("texture pause box", output);
		Assert.DoesNotContain("steering wheel", output);
		Assert.Equal(0, Time.timeScale);
		output = Play(ToScene1 + "tap 900 100\ntap 600 480\nrun 1\nlook\ntap 900 100\ntap 450 480\ntap 900 100\ntap 300 480");
		Assert.Contains("texture steering wheel", output);
		// (900, 100) pauses; (600, 480) resumes without a load, then (450, 480) restarts (2) and
		// (300, 480) goes to the menu (0).
		Assert.Equal("1 2 2 0", Loads(output));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ObstacleEngelEndsTheGameAndOthersDoNot()
	{
		// Mirrored paths: left into the crate, right into engel.
		Play(ToScene1 + "hold 60" + Gas + " 60 480\nhold 60" + Gas + "\nrun 47");
		Vector3 at = Find<jCar>().transform.position;
		// The crate sits at (-6, 0, -424) with a 4 m box, so x from -8 to -4 and z from -426 to
		// -422 put the truck's centre inside it.
		Assert.True(at.x < -4 && at.x > -8 && at.z > -426 && at.z < -422);
		Assert.False(Find<gameOver>().GameOver);
		Assert.Equal(1, Time.timeScale);
		string crash = "hold 60" + Gas + " 260 480\nhold 60" + Gas + "\nrun 47\n";
		string output = Play(ToScene1 + crash + "look\ntap 550 480\n" + crash + "tap 400 480");
		Assert.Contains("texture game over box", output);
		Assert.Contains("log: interstitial ad would show", output);
		// The first crash's (550, 480) restarts scene1 (2); the second crash's (400, 480) goes to
		// the menu (0).
		Assert.Equal("1 2 2 0", Loads(output));
	}

	[Fact]
	public void ScreenshotsWhileZIsHeld()
	{
		string output = Play(ToScene1 + "key Z 3\nrun 1");
		// Three frames with Z held give three shots numbered from 0; the plain frame after them
		// adds none.
		Assert.Equal("0 1 2", string.Join(" ", Regex.Matches(output, @"CaptureScreenshot ScreenShot(\d+).png at 2x").Select(m => m.Groups[1].Value)));
	}

	[Fact]
	public void WaterTilesHandRendersToTheirComponents()
	{
		string output = Play(ToScene1 + "run 1");
		Assert.Contains("log: PlanarReflection on water: tile water tile rendered by camera", output);
		Assert.Contains("log: WaterBase on water: tile water tile rendered by camera", output);
		// A new object joins the loaded scene at once and gets Start on the next frame.
		GameObject lone = new GameObject("lone tile");
		lone.AddComponent<UnityStandardAssets.Water.PlanarReflection>();
		lone.AddComponent<UnityStandardAssets.Water.WaterBase>();
		lone.AddComponent<UnityStandardAssets.Water.WaterTile>();
		output = Step(1);
		Assert.Contains("PlanarReflection on lone tile: tile lone tile", output);
		Assert.Contains("WaterBase on lone tile: tile lone tile", output);
	}

	[Fact]
	public void JCarStartThrowsWithoutAWheel()
	{
		Play("");
		GameObject truck = new GameObject("bare truck");
		truck.AddComponent<Rigidbody>();
		truck.AddComponent<jCar>();
		// Start's exception is caught by Engine.Send and logged with its type's name.
		Assert.Contains("log: Exception: wheel not connected to script!", Step(1));
	}

	[Fact]
	public void FinishLinesOfScene3Scene8AndScene10()
	{
		// Scene3's line is x -220, so only x -221 is past it; scene8 needs y above 228 as well as
		// z past 440; scene10's line is z 4998.
		Assert.False(FinishAt("scene3", 0, 0, 5000).Levelclear);
		Assert.True(FinishAt("scene3", -221, 0, 0).Levelclear);
		Assert.False(FinishAt("scene8", 0, 200, 450).Levelclear);
		Assert.True(FinishAt("scene8", 0, 230, 450).Levelclear);
		Assert.True(FinishAt("scene10", 0, 0, 5000).Levelclear);
		// Clearing scene3 saves sahne4 and scene8 saves sahne9; nothing else reaches the file.
		Assert.Equal("sahne4=1\nsahne9=1", File.ReadAllText("PlayerPrefs.txt").Replace("\r", "").Trim());
	}

	[Fact]
	public void GearboxShiftRulesAndDelays()
	{
		Play(ToScene1 + "run 1");
		jCar car = Find<jCar>();
		car.automatic = false;
		car.ShiftUp();
		car.ShiftUp();
		Assert.Equal(2, car.CurrentGear);
		// Frames are 0.02 s, so 45 frames are 0.9 s, 10 are 0.2 s and 6 are 0.12 s.
		Step(45);
		car.ShiftDown();
		Assert.Equal(2, car.CurrentGear);
		Step(10);
		car.ShiftDown();
		car.ShiftDown();
		Assert.Equal(1, car.CurrentGear);
		Step(6);
		car.ShiftDown();
		Step(6);
		car.ShiftDown();
		Assert.Equal(0, car.CurrentGear);
		// Automatic: reverse input in gear 1 drops to reverse, forward input in reverse goes back to 1.
		car.automatic = true;
		// Turned off, the pedal's Update no longer resets car.speed to 0 every frame.
		Engine.objects.Find(o => o.name == "gas pedal").SetActive(false);
		car.speed = 1;
		Step(7);
		Assert.Equal(1, car.CurrentGear);
		car.speed = -1;
		Step(55);
		Assert.Equal(0, car.CurrentGear);
	}

	[Fact]
	public void TorqueCutOnceWheelsOutspinAndReverseTorque()
	{
		Play(ToScene1 + "hold 50" + Gas);
		WheelCollider front = Find<WheelCollider>();
		Assert.True(front.motorTorque > 0);
		Step(40);
		Assert.Equal(0, front.motorTorque);
		// After one tap on the gear button, the gas gives negative torque and the truck backs past
		// its start at z -439.
		Play(ToScene1 + "tap 850 200\nhold 100" + Gas);
		Assert.True(Find<WheelCollider>().motorTorque < 0);
		Assert.True(Find<jCar>().transform.position.z < -440);
	}
}
