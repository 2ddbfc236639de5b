// The start: plays the engine's part for the game scene and runs typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using EVP;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Build sets these again on every load of the scene, so Run and Show always act on the latest
	/// one.
	/// </summary>
	public static GameManager Game;
	public static GameObject Bus, Zone;

	static void Main()
	{
		Console.WriteLine(Begin());
		string line;
		// Stops once the game quits or loads another scene, or when input ends.
		while (Application.Ended == null && (line = Console.ReadLine()) != null)
			Console.WriteLine(Run(line));
	}

	// Loads the game scene and shows its first frame.
	public static string Begin()
	{
		// LoadLevel clears the scene and then calls Loader, so Loader must be set first; reloads
		// from the game rebuild through Build too.
		Application.Loader = Build;
		Application.LoadLevel(0);
		// One frame, in which each new script runs Start before any Update.
		return Run("wait 0.02");
	}

	// Builds the game scene, with the fields its inspector sets.
	public static void Build()
	{
		Bus = new GameObject("Bus");
		Bus.AddComponent<VehicleManager>();
		Bus.AddComponent<VehicleStandardInput>();
		Bus.AddComponent<VehicleAudio>();
		Bus.AddComponent<RigidbodyPause>();
		Bus.AddComponent<BusCollisionCheck>();
		// AddComponent gives the collider the object's name, "Bus", which is also the VName that
		// VehicleManager stores, so "park" clears the level.
		Bus.AddComponent<Collider>();
		Zone = new GameObject("ParkingZone");
		Zone.AddComponent<ParkingZone>();
		new GameObject("AdmobManager").AddComponent<AdmobManager>();
		new GameObject("GoogleAnalytics").AddComponent<GoogleAnalytics>();
		// Kept in no field; Show still finds it because it lists every Text in the scene.
		NewText("Txt_AdColony");
		// GameManager's Awake runs inside AddComponent, before the fields below are set, so they
		// can only be used from its Start onward.
		Game = new GameObject("GameManager").AddComponent<GameManager>();
		Game.Timer = NewText("TimeRemaning");
		Game.CurLevel = NewText("CurLevel");
		Game._City_Dollars = NewText("_City_Dollars");
		Game.Mymoney = NewText("Mymoney");
		Game.GameScore = NewText("GameScore");
		Game.BonusTime = NewText("BonusTime");
		Game.TotalScore = NewText("TotalScore");
		Game.PanelPreClose = new GameObject("PanelPreClose");
		Game.PausePanel = new GameObject("PausePanel");
		Game.LevelFailed = new GameObject("LevelFailed");
		Game.LoadingAdvert = new GameObject("LoadingAdvert");
		Game.LoadingAdvert.SetActive(false);
	}

	static Text NewText(string name)
	{
		return new GameObject(name).AddComponent<Text>();
	}

	// Runs one command, then frames of 1/50 s, and tells what shows.
	public static string Run(string command)
	{
		// A blank line gives no words, so FirstOrDefault is null and only one frame runs.
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int frames = 1;
		switch (words.FirstOrDefault()) {
		case null: break;
		// Seconds times 50, rounded: "wait 1.2" gives 60 frames. The invariant culture reads the
		// decimal point in any locale.
		case "wait": frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 50); break;
		// Held for the next frame only, because Time.Frame clears it.
		case "escape": Input.Pressed = KeyCode.Escape; break;
		case "park": Zone.SendMessage("OnTriggerEnter", Bus.GetComponent<Collider>()); break;
		case "crash": Bus.SendMessage("OnCollisionEnter", new Collision()); break;
		default:
			// A button tap: a public GameManager method with its arguments.
			MethodInfo method = typeof(GameManager).GetMethod(words[0]);
			if (method == null) return "Unknown command: " + words[0];
			// The words after the name fill the parameters in order: "PlayV4VCAd NOZONE true
			// false" gives a string and two bools.
			method.Invoke(Game, method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType)).ToArray());
			break;
		}
		for (int i = 0; i < frames && Application.Ended == null; i++)
			Time.Frame(0.02f);
		// An ending such as "Quit" or "Scene Menu" replaces the screen text.
		return Application.Ended ?? Show();
	}

	// The active panels, then each text.
	static string Show()
	{
		// Output looks like "[LevelFailed] Txt_AdColony: Video Failed... | …", with active panel
		// names in this order followed by each Text in scene order.
		GameObject[] panels = { Game.PanelPreClose, Game.PausePanel, Game.LevelFailed, Game.LoadingAdvert };
		return "[" + string.Join(" ", panels.Where(p => p.activeSelf).Select(p => p.name)) + "] "
			+ string.Join(" | ", GameObject.Scene.Select(g => g.GetComponent<Text>()).Where(t => t != null).Select(t => t.name + ": " + t.text));
	}
}
