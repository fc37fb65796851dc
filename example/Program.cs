// The start does Unity's part: it builds a level's scene, then plays it from commands (README.md).
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Level {
	public GameManager Game;
	public GameObject Vehicle;
	public PoliceControll Police;
	public RTBManager Ads = new RTBManager (3);

	public Level (int number)
	{
		// Clearing first drops the objects, frame count and Time.time left by an earlier level,
		// which matters when tests build several levels in one process.
		Engine.Clear ();
		Game = Make ("GameManager").AddComponent<GameManager> ();
		Game.CurrentLevel = number;
		Game.Objectives = 3;
		Game.LevelComplete = Make ("LevelComplete", false);
		Game.LevelFailed = Make ("LevelFailed", false);
		var selection = Make ("PlayerSelection").AddComponent<PlayerSelection> ();
		var view = Make ("ViewCamera", false);
		var oil = Make ("OilAnimation", false);
		var energy = Make ("FireEnergy").AddComponent<Slider> ();
		// Each car starts inactive, so its scripts get no Awake, Start or Update until something
		// turns it on; all of them share one ViewCamera, OilAnimation and FireEnergy slider.
		GameObject Car (string name)
		{
			var car = Make (name, false);
			car.AddComponent<Rigidbody> ();
			car.AddComponent<FireStart> ().Energy = energy;
			var pick = car.AddComponent<PrisionPick> ();
			pick.ViweCamera = view;
			pick.OilAnimation = oil;
			pick.Helicopter = name == "Helicopter";
			return car;
		}
		selection.Bus1 = Car ("Bus1");
		selection.Bus2 = Car ("Bus2");
		selection.Helicopter = Car ("Helicopter");
		selection.Plane = Car ("Plane");
		selection.OilTankar = Car ("OilTankar");
		selection.BusControl = Make ("BusControl", false);
		(selection.HelicopterControl = Make ("HelicopterControl")).AddComponent<CanvasGroup> ();
		(selection.PlaneControl = Make ("PlaneControl")).AddComponent<CanvasGroup> ();
		selection.BusCamera = Make ("BusCamera", false);
		selection.BusCamera.AddComponent<RCC_Camera> ();
		selection.HelicopterCamera = Make ("HelicopterCamera", false);
		selection.PlaneCamera = Make ("PlaneCamera", false);
		selection.Map = Make ("MiniMap").AddComponent<bl_MiniMap> ();
		selection.HealthBar = Make ("HealthBar", false);
		var health = selection.HealthBar.AddComponent<Slider> ();
		// One 1/60 s frame runs Awake and Start on the scripts of active objects, so the vehicle
		// lookup below sees whatever they turned on.
		Engine.Play (1 / 60f);

		// The first active car in this order becomes the level's vehicle; with none active the
		// constructor stops here and Main reads no commands.
		Vehicle = new [] { selection.Bus1, selection.Bus2, selection.Helicopter, selection.Plane, selection.OilTankar }.FirstOrDefault (v => v.activeSelf);
		if (Vehicle == null)
			return;
		// Prisoners are children of the pickup at x = 1*6-9 = -3 and 2*6-9 = 3, z = 5, and each
		// walks toward the vehicle.
		var pickup = Make ("PickPrission", true, 0, 5);
		pickup.AddComponent<BoxCollider> ();
		pickup.AddComponent<bl_MiniMapItem> ();
		for (int i = 1; i <= 2; i++) {
			var prisoner = Make ("Prisoner" + i, true, i * 6 - 9, 5, pickup);
			prisoner.AddComponent<Animator> ();
			var walk = prisoner.AddComponent<PrisionScript> ();
			walk.EntryPoint = Vehicle.transform;
			walk.speed = 2;
		}
		Make ("FinishPoint", true, 0, 50).AddComponent<BoxCollider> ();
		Find ("FinishPoint").tag = "FinishPoint";
		var parking = Make ("OilParking", true, 10, 0);
		parking.AddComponent<BoxCollider> ();
		parking.AddComponent<bl_MiniMapItem> ();
		var zone = Make ("FireStart", true, -10, 0);
		zone.AddComponent<BoxCollider> ();
		for (int i = 1; i <= 2; i++) {
			// Gangsters sit at (-12, 0, -3) and (-12, 0, 3) under the FireStart zone and turn
			// toward the vehicle.
			var gangster = Make ("Gangster" + i, true, -12, i * 6 - 9, zone);
			gangster.AddComponent<Animation> ();
			gangster.AddComponent<SmoothLoockAt> ().Player = Vehicle.transform;
		}
		var police = Make ("Police", true, 30, 0);
		Police = police.AddComponent<PoliceControll> ();
		Police.first = true;
		Police.target = Vehicle.transform;
		Police.Energy = health;
		police.AddComponent<Animation> ();
		Police.shootAudio = police.AddComponent<AudioSource> ();
		Police.dieAudio = police.AddComponent<AudioSource> ();
		Police.muzzleFlash = Make ("MuzzleFlash");
		Police.muzzlePosition = Make ("Muzzle", true, 29, 0, police).transform;
		Police.blast = Make ("Blast", false, 30, 0);
		police.AddComponent<bl_MiniMapItem> ();
		Make ("Prision", true, 0, 30).tag = "Prision";
		Make ("ConsoliAds").AddComponent<ConsoliAds> ();
		// A second frame wakes the scripts added since, among them ConsoliAds, whose Awake sets
		// the ConsoliAds.Instance that RTBScene starts its answer coroutine on.
		Engine.Play (1 / 60f);
	}

	/// <summary>
	/// A child keeps the world position given here, not an offset from its parent, since parenting
	/// only links the transforms.
	/// </summary>
	static GameObject Make (string name, bool active = true, float x = 0, float z = 0, GameObject parent = null)
	{
		var o = new GameObject (name) { activeSelf = active };
		o.transform.position = new Vector3 (x, 0, z);
		o.transform.parent = parent?.transform;
		return o;
	}

	/// <summary>
	/// Gives the first registered object of that name, active or not; destroyed objects leave
	/// Engine.Objects, so they give null.
	/// </summary>
	public static GameObject Find (string name) => Engine.Objects.Find (o => o.name == name);

	/// <summary>
	/// Rotates forward (0, 0, 1) and gives its compass angle in degrees, rounded to 0.1: 0 along +z
	/// and 90 along +x, so police at x 30 facing a car at x 25 read -90.
	/// </summary>
	public static float Heading (GameObject o)
	{
		var f = o.transform.rotation * new Vector3 (0, 0, 1);
		return MathF.Round (MathF.Atan2 (f.x, f.z) * 180 / MathF.PI, 1);
	}

	/// <summary>
	/// A missing word or a bad number throws from here, and Main prints only the message and
	/// carries on.
	/// </summary>
	public string Run (string command)
	{
		var w = command.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		var o = w.Length > 1 ? Find (w [1]) : null;
		// Only the commands that act on an object check its name, so a bad name gives a message
		// instead of acting on null below.
		if (o == null && w.Length > 1 && w [0] is "enter" or "exit" or "hit" or "show")
			return "no object named " + w [1];
		switch (w.FirstOrDefault ()) {
		case "wait":
			Engine.Play (float.Parse (w [1]));
			break;
		case "enter":
		case "exit":
			var collider = o.GetComponent<Collider> ();
			// As with physics, a missing or disabled collider reports nothing, so a zone that has
			// switched its collider off can't fire again.
			if (collider?.enabled == true)
				Vehicle.SendMessage (w [0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", collider);
			break;
		case "hit":
			Vehicle.SendMessage ("OnCollisionEnter", new Collision { gameObject = o });
			break;
		case "move":
			Vehicle.transform.position = new Vector3 (float.Parse (w [1]), 0, float.Parse (w [2]));
			break;
		case "shoot":
			Police.enemyHealth -= float.Parse (w [1]);
			break;
		case "ad":
			int index = int.Parse (w [1]);
			Ads.LoadAdNetworkFromAPI (index, index, w [2] == "rewarded" ? RequestedAdType.RewardedVideo : RequestedAdType.InterstitialAd, true, true);
			break;
		case "show":
			return Show (o) + "\n" + Status ();
		default:
			return "unknown command: " + command;
		}
		return Status ();
	}

	static string Show (GameObject o)
	{
		// Lists the components of the object itself, not of its children, each with its public
		// instance fields read by reflection; Transform is skipped because position and heading
		// are printed.
		var parts = o.transform.GetComponentsInChildren<Component> ().Where (c => c.gameObject == o && c is not Transform).Select (c =>
			$" {c.GetType ().Name}(" + string.Join (", ", c.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance).Select (f => f.Name + "=" + Text (f.GetValue (c)))) + ")");
		return $"{o.name} active={o.activeInHierarchy} position={o.transform.position} heading={Heading (o)}" + string.Concat (parts);
	}

	/// <summary>
	/// A string is enumerable too, so it is excluded here to print whole rather than char by char.
	/// </summary>
	static object Text (object value) => value is IEnumerable e && value is not string ? string.Join (" ", e.Cast<object> ()) : value;

	string Status () => $"{Time.time:0.00}s Fire={Game.Fire} Objectives={Game.Objectives} complete={Game.LevelComplete.activeSelf} failed={Game.LevelFailed.activeSelf}";

	static void Main (string [] args)
	{
		var level = new Level (int.Parse (args [0]));
		Console.WriteLine ($"Level {args [0]}: " + (level.Vehicle?.name ?? "no vehicle was") + " turned on.");
		for (string line; level.Vehicle != null && (line = Console.ReadLine ()) != null;)
			try {
				Console.WriteLine (level.Run (line));
			} catch (Exception e) {
				Console.WriteLine (e.Message);
			}
	}
}
