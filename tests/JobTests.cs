/*
 * Drives a built Level through Run commands and direct field changes, then checks scene objects
 * found by name. The assertions cover which vehicle parts a level turns on, zone triggers, police
 * and gangster aiming, prisoner walking, timed panels and ad fetches. Timing is checked with
 * ShowsAfter. All tests share the static Engine scene, which each new Level clears, and
 * RTBScene.served, which the ad test sets itself.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine has one scene, so the tests stay in one class, which runs one test at a time.
public class JobTests {
	static GameObject Find (string name) => Level.Find (name);

	static T Get<T> (string name) => Find (name).GetComponent<T> ();

	static bool Shown (string name) => Find (name).activeSelf;

	// The panel shows about that many seconds from now, not before.
	static void ShowsAfter (Level level, float seconds, string panel)
	{
		// Frames round to 1/60 s: for 7.33 this wait is 7.28 s, or 437 frames, and the next adds
		// 6, so the panel must turn on inside that 0.1 s window.
		level.Run ($"wait {seconds - 0.05f}");
		Assert.False (Shown (panel));
		level.Run ("wait 0.1");
		Assert.True (Shown (panel));
	}

	/// <summary>
	/// This is the y of the rotated forward; 0 means the object faces level, with no pitch toward a
	/// target above or below.
	/// </summary>
	static float Tilt (string name) => (Find (name).transform.rotation * new Vector3 (0, 0, 1)).y;

	/// <summary>
	/// A part counts as on when it is shown or, if it has a CanvasGroup, when that group is fully
	/// visible and takes input, whatever its active flag.
	/// </summary>
	static string PartsOn () => string.Join (" ", new [] { "Bus1", "Bus2", "Helicopter", "Plane", "OilTankar", "HealthBar", "BusControl", "HelicopterControl", "PlaneControl", "BusCamera", "HelicopterCamera", "PlaneCamera" }.Where (n => Get<CanvasGroup> (n) is CanvasGroup c ? c.alpha == 1 && c.interactable && c.blocksRaycasts : Shown (n)));

	[Theory]
	[InlineData (1, "Bus1 BusControl BusCamera", null)]
	[InlineData (2, "Bus2 HealthBar BusControl BusCamera", "Bus2")]
	[InlineData (3, "Helicopter HelicopterControl HelicopterCamera", null)]
	[InlineData (4, "Helicopter HelicopterControl HelicopterCamera", null)]
	[InlineData (5, "OilTankar BusControl BusCamera", "OilTankar")]
	[InlineData (6, "Plane PlaneControl PlaneCamera", "Bus2")]
	[InlineData (7, "", null)]
	public void LevelSetupTurnsOnItsVehicleControlsAndCamera (int number, string on, string carCameraTarget)
	{
		// Level 7 turns nothing on, so its vehicle and the minimap target are both null and the
		// constructor stops early.
		var level = new Level (number);
		Assert.Equal (on, PartsOn ());
		Assert.Equal (level.Vehicle, Get<bl_MiniMap> ("MiniMap").m_Target);
		Assert.Equal (carCameraTarget, Get<RCC_Camera> ("BusCamera").playerCar?.name);
	}

	[Fact]
	public void FireZoneDrainsEnergyWhileInsideUntilTheLevelIsLost ()
	{
		var level = new Level (1);
		level.Run ("enter FireStart");
		Assert.True (level.Game.Fire);
		Assert.Equal ("Fire", Get<Animation> ("Gangster2").playing);
		level.Run ("wait 1");
		Assert.Equal (440, Get<Slider> ("FireEnergy").value);
		level.Run ("exit FireStart");
		level.Run ("wait 1");
		Assert.False (level.Game.Fire);
		Assert.Equal ("Rest2", Get<Animation> ("Gangster1").playing);
		Assert.Equal (440, Get<Slider> ("FireEnergy").value);
		level.Run ("enter FireStart");
		ShowsAfter (level, 7.33f, "LevelFailed");
		level.Run ("wait 1");
		Assert.Equal (0, Get<Slider> ("FireEnergy").value);
	}

	[Fact]
	public void PoliceInRangeFacesShootsAndDrainsHealthUntilTheLevelIsLost ()
	{
		var level = new Level (2);
		// The vehicle is 5 units from the police at (30, 0, 0) and 5 above them, so facing it
		// means heading -90 with no tilt.
		level.Vehicle.transform.position = new Vector3 (25, 5, 0);
		level.Run ("wait 0.05");
		Assert.Equal (-90, Level.Heading (Find ("Police")));
		Assert.Equal (0, Tilt ("Police"), 3);
		Assert.Equal ("Fire", Get<Animation> ("Police").playing);
		Assert.True (level.Police.shootAudio.isPlaying);
		Assert.Equal (797, Get<Slider> ("HealthBar").value);
		Assert.Null (Find ("MuzzleFlash(Clone)"));
		level.Run ("wait 0.1");
		// The flash appears at the muzzle child, one unit toward the vehicle.
		Assert.Equal ("(29, 0, 0)", Find ("MuzzleFlash(Clone)").transform.position.ToString ());
		// At the origin the vehicle is 30 units away, and the police go back to rest with the shot
		// sound stopped.
		level.Run ("move 0 0");
		level.Run ("wait 1");
		Assert.Equal ("Rest2", Get<Animation> ("Police").playing);
		Assert.False (level.Police.shootAudio.isPlaying);
		Assert.Equal (792, Get<Slider> ("HealthBar").value);
		level.Run ("move 25 0");
		ShowsAfter (level, 15.85f, "LevelFailed");
		Assert.True (Shown ("Blast"));
	}

	[Fact]
	public void ShotPoliceDiesOnceAndLowersObjectivesByOne ()
	{
		var level = new Level (1);
		level.Run ("move 25 0");
		level.Run ("wait 0.1");
		level.Run ("shoot 12");
		level.Run ("wait 1");
		Assert.False (level.Police.shootAudio.isPlaying);
		Assert.True (level.Police.dieAudio.isPlaying);
		Assert.True (Get<bl_MiniMapItem> ("Police").removed);
		Assert.Equal (2, level.Game.Objectives);
	}

	[Theory]
	[InlineData (6, 3, true)]
	[InlineData (1, 0, false)]
	public void PoliceDeathKeepsObjectivesOnLevelSixAndDoesNothingAtZero (int number, int objectives, bool dies)
	{
		var level = new Level (number);
		level.Game.Objectives = objectives;
		level.Run ("shoot 12");
		level.Run ("wait 0.1");
		Assert.Equal (objectives, level.Game.Objectives);
		Assert.Equal (dies, level.Police.dieAudio.isPlaying);
	}

	[Theory]
	[InlineData (1, 5)]
	[InlineData (3, 10)]
	public void PickupHoldsTheVehicleThenCompletesTheTask (int number, float seconds)
	{
		var level = new Level (number);
		var body = level.Vehicle.GetComponent<Rigidbody> ();
		level.Run ("enter PickPrission");
		Assert.False (Get<BoxCollider> ("PickPrission").enabled);
		Assert.True (Shown ("ViewCamera") && body.isKinematic);
		Assert.True (Get<bl_MiniMapItem> ("PickPrission").hidden);
		Assert.Equal (0.2f, Get<Animator> ("Prisoner2").floats ["speed"]);
		// Only the helicopter, level 3, is moved onto the pickup's position (0, 0, 5); the bus
		// stays where it is.
		Assert.Equal (number == 3, level.Vehicle.transform.position.ToString () == "(0, 0, 5)");
		ShowsAfter (level, seconds, "LevelComplete");
		Assert.False (Shown ("ViewCamera") || body.isKinematic);
	}

	[Fact]
	public void PrisonersWalkToTheBusAndAreRemovedOnArrival ()
	{
		var level = new Level (1);
		level.Run ("enter PickPrission");
		level.Run ("wait 1");
		// Prisoner1 starts at (-3, 0, 5), sqrt 34 ≈ 5.83 from the bus at the origin; 3.83 is two
		// units closer, one second at speed 2, and the heading toward the origin is atan2(3, -5) ≈
		// 149 degrees.
		Assert.Equal (3.83, Vector3.Distance (Find ("Prisoner1").transform.position, level.Vehicle.transform.position), 2);
		Assert.Equal (149, Level.Heading (Find ("Prisoner1")));
		level.Run ("wait 2");
		Assert.Null (Find ("Prisoner1"));
		Assert.Null (Find ("Prisoner2"));
	}

	[Fact]
	public void FinishPointHoldsTheBusAndCompletesTheTask ()
	{
		var level = new Level (1);
		level.Run ("enter FinishPoint");
		Assert.True (Get<Rigidbody> ("Bus1").isKinematic);
		Assert.True (Shown ("LevelComplete"));
	}

	[Fact]
	public void OilParkingParksTheTankerAndCompletesTenSecondsLater ()
	{
		var level = new Level (5);
		level.Run ("enter OilParking");
		Assert.Equal ("(10, 0, 0)", level.Vehicle.transform.position.ToString ());
		Assert.True (Get<bl_MiniMapItem> ("OilParking").hidden);
		Assert.False (Get<BoxCollider> ("OilParking").enabled);
		Assert.True (Get<Rigidbody> ("OilTankar").isKinematic);
		Assert.True (Shown ("ViewCamera") && Shown ("OilAnimation"));
		ShowsAfter (level, 10, "LevelComplete");
	}

	[Fact]
	public void RunningAPrisonerDownLosesTheLevel ()
	{
		var level = new Level (1);
		level.Run ("hit Prision");
		Assert.True (Get<Rigidbody> ("Bus1").isKinematic);
		Assert.True (Shown ("LevelFailed"));
	}

	[Fact]
	public void GangstersTurnLevelTowardThePlayer ()
	{
		var level = new Level (1);
		// Gangster1 is at (-12, 0, -3), so the vehicle lies straight along +x, which is heading
		// 90; a tilt of 0 shows that the 5-unit rise is ignored.
		level.Vehicle.transform.position = new Vector3 (0, 5, -3);
		level.Run ("wait 0.5");
		Assert.Equal (90, Level.Heading (Find ("Gangster1")));
		Assert.Equal (0, Tilt ("Gangster1"), 3);
	}

	[Fact]
	public void AdFetchStartsOnlyWhenIdleAndHandsTheAnswerToConsoliAds ()
	{
		var level = new Level (1);
		var ads = Get<ConsoliAds> ("ConsoliAds");
		var scene = new CAScene ();
		// served is read when a fetch starts, so this fetch is answered with no ad even though
		// served is set before the reply frame.
		RTBScene.served = null;
		level.Run ("ad 0 interstitial");
		RTBScene.served = scene;
		// This repeat comes while the first fetch is still Requested, and the final failed list
		// holds one failure from this pair, so it starts nothing.
		level.Run ("ad 0 interstitial");
		// wait 0.02 rounds to one frame, the delay after which RTBScene answers.
		level.Run ("wait 0.02");
		Assert.Contains (0, ads.failed);
		Assert.False (ads.scenes.ContainsKey (0));
		level.Run ("ad 0 interstitial");
		level.Run ("ad 1 rewarded");
		level.Run ("wait 0.02");
		Assert.Equal (scene, ads.scenes [0]);
		Assert.Equal (scene, ads.scenes [1]);
		RTBScene.served = null;
		level.Run ("ad 1 rewarded");
		level.Run ("ad 0 interstitial");
		level.Run ("wait 0.02");
		// The last pair's two failures follow the first one, in the order the fetches were made.
		Assert.Equal (new [] { 0, 1, 0 }, ads.failed);
	}
}
