using System.Collections.Generic;
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Scenes;

/// <summary>
/// The Gameplay scene: the player's helicopter rig, the interface, the pools and the 20 level
/// prefabs, each with six enemies ahead of the player's start.
/// </summary>
public static class GameplayScene
{
	const int Levels = 20;
	static Dictionary<string, GameObject> _blips;

	public static void Build ()
	{
		_blips = new Dictionary<string, GameObject> ();
		Add<BoxCollider> (Obj ("Water", null, new Vector3 (-250, -2, 250), "Water"), "size", new Vector3 (500, 2, 1000));
		Add<BoxCollider> (Obj ("Ground", null, new Vector3 (250, -2, 250)), "size", new Vector3 (500, 2, 1000));
		Add<CustomTiltSideWays> (Obj ("Custom Tilt", tag: "Custom Tilt"), "_minAngleValue", -45f, "_maxAngleValue", 45f, "_targetMinAngle", -20f, "_targetMaxAngle", 20f);

		GameObject container = Obj ("Player Container", null, new Vector3 (0, 10, 0), "Player Container");
		GameObject heli = Obj ("Helicopter", container, tag: "Helicopter");
		heli.layer = 9;
		Add<BoxCollider> (heli, "size", new Vector3 (3, 3, 3));
		Add<AudioSource> (heli, "clip", new AudioClip ("Engine"), "loop", true, "pitch", 0.8f, "playOnAwake", true);
		Add<Controller> (heli, "_minCameraYRoation", -60f, "_maxCameraYRoation", 60f, "_mainCameraRotationSmoothing", 5f, "_xInputSpeed", 2f,
			"_minMovementSpeed", 0f, "_maxMovementSpeed", 20f, "_movementSmoothingIncrease", 1f, "_movementSmoothingDecrease", 2f,
			"_audioMinPitch", 0.8f, "_audioMaxPitch", 1.2f, "_pitchSmoothing", 2f);
		Obj ("Player Hit Spot", heli, tag: "Player Hit Spot");
		foreach (Vector3 spot in new[] { new Vector3 (4, 0, 0), new Vector3 (-4, 0, 0), new Vector3 (0, 4, 0), new Vector3 (0, -4, 0) })
			Obj ("Shooting Spot", heli, spot, "Shooting Spot");
		Obj ("Missile Shooting Point", heli, new Vector3 (0, -1, 3), "Missile Shooting Point");
		Obj ("Main Camera", heli, new Vector3 (0, 3, -10), "MainCamera").AddComponent<Camera> ();
		Gun ("Gun Muzzle 1", heli, new Vector3 (-1, -1, 1.5f));
		Gun ("Gun Muzzle 2", heli, new Vector3 (1, -1, 1.5f));
		for (int i = 1; i <= 2; i++) {
			GameObject turret = Obj ("Small Missile " + i, heli, new Vector3 (i == 1 ? -1.5f : 1.5f, -1, 0), "Small Missile");
			turret.AddComponent<ParticleSystem> ();
			Obj ("Small Missile Smoke " + i, turret).AddComponent<ParticleSystem> ();
			Impacts (turret, turret.name);
		}
		GameObject[] models = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			models [i] = Obj ("Helicopter Model " + i, heli, active: false);
			Add<rarerotor> (Obj ("Main Rotor " + i, models [i]), "speed", 720f);
		}
		GameObject[] upgradeGuns = { Gun ("Upgrade Gun 1", models [0], new Vector3 (-1.5f, -1, 1.5f), false), Gun ("Upgrade Gun 2", models [0], new Vector3 (1.5f, -1, 1.5f), false) };
		GameObject gunBody = Obj ("Upgrade Gun Body", models [0], active: false);
		string[] animatorTags = { "Pitch Animator", "Roll Animator", "Stick Animator" };
		foreach (string tag in animatorTags)
			Obj (tag, heli, tag: tag).AddComponent<Animator> ();
		Add<Hashes> (container, "_parentContainerTag", animatorTags [0], "_childContainerTag", animatorTags [1], "_thirdContainertag", animatorTags [2],
			"_minMotionFiledValue", -1f, "_maxMotionFieldValue", 1f, "_centralValue", 0f, "_smoothingIncrease", 3f, "_smoothingDecrease", 3f,
			"_neutralValue", 0f, "_minJValue", -1f, "_maxJValue", 1f, "_jSmoothingIncrease", 4f, "_jSmoothingDecrease", 2f);

		GameObject canvas = Obj ("Canvas", ui: true);
		GameObject manager = Obj ("Gamemanager", tag: "Gamemanager");
		Gamemanager gm = manager.AddComponent<Gamemanager> ();
		ControlManager controls = Add<ControlManager> (manager, "_shootingClip", new AudioClip ("Gun Loop"), "_smallFireSoundClip", new AudioClip ("Small Missile Launch"),
			"mGun", upgradeGuns, "gun1body", gunBody);
		GameObject objective = Obj ("Objective", canvas, active: false, ui: true);
		Text objectiveText = Text ("Objective Text", objective);
		Button ("Start", objective, gm.OnStartGame);
		Button ("Pause", canvas, gm.OnPause);
		GameObject pause = Obj ("Pause Dialog", canvas, active: false, ui: true);
		Button ("Resume", pause, gm.OnResume);
		Button ("Main Menu", pause, gm.OnMainMenu);
		GameObject win = Obj ("Win Dialog", canvas, active: false, ui: true);
		Button ("Main Menu", win, gm.OnMainMenu);
		GameObject next = Button ("Next", win, gm.OnNext).gameObject;
		Button ("Restart", win, gm.OnRestart);
		GameObject lose = Obj ("Lose Dialog", canvas, active: false, ui: true);
		Button ("Main Menu", lose, gm.OnMainMenu);
		Button ("Restart", lose, gm.OnRestart);
		Button ("Missile", canvas, controls.OnShootMissile);
		Set (controls, "_smallMissileCountUI", Text ("Small Missile Count", canvas));
		Image ("Player Health", canvas).tag = "Player Health";
		RawImage overlay = Add<RawImage> (Obj ("Damage Overlay", canvas, ui: true), "color", new Color (1, 1, 1, 0));
		GameObject minimap = Obj ("Minimap", canvas, tag: "Minimap", ui: true);
		Set (minimap.transform, "rect", new Rect (-50, -50, 100, 100));
		Add<Minimap> (minimap, "_target", heli.transform, "_zoomLevel", 0.5f);
		Add<MultiRes> (Obj ("Scaled Interface", canvas, ui: true), "_scaleRation", new Vector2 (1, 1));

		GameObject targetingObject = Obj ("Targeting", null, new Vector3 (0.5f, 0.5f, 0));
		targetingObject.AddComponent<GUITexture> ();
		Targeting targeting = targetingObject.AddComponent<Targeting> ();
		GameObject bigMissile = Button ("Fire Missile", canvas, targeting.fireMissile).gameObject;
		Set (targeting, "_tags", new[] { "Gun Muzzle", "Small Missile" }, "_minViewPortDistance", new Vector2 (0.3f, 0.3f), "_maxViewPortDistance", new Vector2 (0.7f, 0.7f),
			"_viewPortDistanceZ", 150f, "_viewPortDistanceZForMissile", 100f, "_guidedMissiles", Image ("Missile Lock", canvas, false),
			"_availableMissileUIText", Text ("Missile Count", canvas), "_bigMissileButton", bigMissile);

		Add<PlayerHealth> (heli, "_playerMaxHealth", new[] { 100f, 150f, 200f }, "_enemyArmsNames", new[] { "Enemy Bullet", "Enemy Missile" },
			"_explosionSound", new AudioClip ("Player Explosion"), "_explosionParticle", Prefab (Particles ("Player Explosion", playOnAwake: true)), "_demageSprite", overlay,
			"_demageDecreaseSmoothing", 2f, "_bulletAlphaIncrease", 0.2f, "_missileAlphaIncrease", 0.6f, "_bulletDemage", new[] { 10f, 15f, 20f },
			"_smallMissileDemage", new[] { 30f, 40f, 50f }, "_missileDemage", new[] { 60f, 80f, 100f });
		Add<PlayerBounds> (Obj ("Player Bounds"), "_player", heli.transform, "_localMinClamping", Enumerable.Repeat (new Vector3 (-150, 3, -50), Levels).ToArray (),
			"_localMaxClamping", Enumerable.Repeat (new Vector3 (150, 60, 400), Levels).ToArray ());

		GameObject explosion = Particles ("Explosion");
		Add<ExplosionPool> (explosion, "_particleDActivationTime", 2f, "_localParticleSystem", explosion.GetComponent<ParticleSystem> ());
		Add<ArmsPool> (Obj ("Missile Pools", tag: "Missile Pools"), "_numberOfMissileToCreate", 6, "_numberOfPlayerMissile", 3, "_numberOfExplosionParticles", 6,
			"_missilesPrefab", Missile ("Enemy Missile", explosion), "_explosionPrefab", Prefab (explosion), "_playerMissilePrefab", Missile ("Player Missile", explosion));

		int[] levels = Enumerable.Range (1, Levels).ToArray ();
		Set (gm, "_clickSound", new AudioClip ("Click"), "_dialogSnapShot", new AudioMixerSnapshot ("Dialog"), "_gameplaySnapShot", new AudioMixerSnapshot ("Gameplay"),
			"_objectiveDialog", objective, "_objectives", levels.Select (l => "Level " + l + ": destroy all 6 enemy units").ToArray (), "_gameObjectives", objectiveText,
			"_levels", levels.Select (Level).ToArray (), "_smallMissiles", levels.Select (l => 5 + l / 2).ToArray (), "_bigMissiles", levels.Select (l => 4 + l / 4).ToArray (),
			"_coinsToAdd", levels.Select (l => 100 * l).ToArray (), "_activateHelicopter", models, "_winDialog", win, "_loseDialog", lose, "_pauseDialog", pause, "_next", next);
	}

	static GameObject Prefab (GameObject g)
	{
		Engine.MarkPrefab (g);
		return g;
	}

	static GameObject Particles (string name, GameObject parent = null, Vector3 position = default(Vector3), bool playOnAwake = false)
	{
		GameObject g = Obj (name, parent, position);
		g.AddComponent<ParticleSystem> ().playOnAwake = playOnAwake;
		return g;
	}

	static GameObject Gun (string name, GameObject parent, Vector3 position, bool active = true)
	{
		GameObject muzzle = Particles (name, parent, position);
		muzzle.tag = "Gun Muzzle";
		muzzle.SetActive (active);
		Impacts (Particles ("Bullet", muzzle), name).tag = "Bullet";
		return muzzle;
	}

	static GameObject Impacts (GameObject projectile, string name)
	{
		Add<ParticleCollisionHandler> (projectile, "_waterSplash", Particles (name + " Water Splash", projectile).GetComponent<ParticleSystem> (),
			"_groundSparks", Particles (name + " Ground Sparks", projectile).GetComponent<ParticleSystem> (), "_groundExplosionSound", new AudioClip ("Ground Explosion"));
		return projectile;
	}

	static GameObject Missile (string name, GameObject explosion)
	{
		GameObject missile = Obj (name, tag: name == "Player Missile" ? "Missile" : name);
		Add<BoxCollider> (missile, "size", Vector3.one);
		missile.AddComponent<AudioSource> ();
		Add<EnemyMissile> (missile, "_missileVelocity", 60f, "_missileDActivationTime", 3f, "_explosionParticle", explosion, "_missileObject", Obj (name + " Body", missile),
			"_initialSmoke", Particles (name + " Smoke", missile).GetComponent<ParticleSystem> (), "_missileExplosionSound", new AudioClip ("Missile Explosion"),
			"_missilePassBySound", new AudioClip ("Missile Pass By"), "_missileLaunchSound", new AudioClip ("Missile Launch"));
		return Prefab (missile);
	}

	static GameObject Level (int level)
	{
		GameObject root = Obj ("Level " + level);
		GameObject mind = Obj ("AI Mind", root, tag: "AI Mind");
		Add<CentralMind> (mind, "_bulletDemageAmmount", 5f, "_missileDemangeAmmount", 20f, "_totalEnemyUnitytoKill", 6f, "_aiAwakeningRate", 1f, "_aiRepeatingRate", 2f);
		float health = 20 + 5 * level;
		Unit ("Gun Unit", mind, new Vector3 (0, 1, 70), health, LocalEnemyAI.Enemy_Waponary.Gun);
		Unit ("Missile Unit", mind, new Vector3 (-12, 1, 75), health, LocalEnemyAI.Enemy_Waponary.Missile);
		GameObject patrol = Obj ("Patrol", mind);
		LocalEnemyAI moving = Unit ("Patrol Unit", patrol, new Vector3 (25, 1, 80), health, LocalEnemyAI.Enemy_Waponary.Gun, "_enemyPositioning", LocalEnemyAI.Enemy_Position.Moving,
			"_localEnemiesMovement", LocalEnemyAI.Enemies_Movement.Yes);
		Add<splineMove> (moving.gameObject, "speed", 4f, "waypoints", new[] { Obj ("Patrol Point 1", patrol, new Vector3 (25, 1, 110)).transform, Obj ("Patrol Point 2", patrol, new Vector3 (25, 1, 80)).transform });
		Unit ("Collider Unit", mind, new Vector3 (-10, 1, 120), health, LocalEnemyAI.Enemy_Waponary.Gun, "_enemyNature", LocalEnemyAI.Explosive_Nature.No);
		Independent<helicoptor> ("Enemy Helicopter", root, new Vector3 (15, 15, 130), health + 10);
		Independent<IndependentEnemyUnity> ("Enemy Tower", root, new Vector3 (-30, 5, 140), health + 10);
		return Prefab (root);
	}

	/// <summary>
	/// A unit: its aim point first, then its muzzle, health bar and explosion. The Collider Unit
	/// carries its colliders and its rendered target on children with IndependentColliders.
	/// </summary>
	static LocalEnemyAI Unit (string name, GameObject parent, Vector3 position, float health, LocalEnemyAI.Enemy_Waponary weapon, params object[] fields)
	{
		GameObject unit = Obj (name, parent, position, "Enemy");
		unit.AddComponent<Renderer> ();
		LocalEnemyAI ai = unit.AddComponent<LocalEnemyAI> ();
		EnemyStacks stack;
		if (name == "Collider Unit") {
			GameObject hull = Obj (name + " Hull", unit, tag: "Enemy");
			Add<BoxCollider> (hull, "size", new Vector3 (2, 2, 2));
			GameObject target = Obj (name + " Target", hull);
			target.AddComponent<Renderer> ();
			stack = target.AddComponent<EnemyStacks> ();
			Obj (name + " Aim", target, new Vector3 (0, 0.5f, 0));
		} else {
			Obj (name + " Aim", unit, new Vector3 (0, 0.5f, 0));
			stack = unit.AddComponent<EnemyStacks> ();
		}
		GameObject muzzle = Obj (name + " Muzzle", unit, new Vector3 (0, 1.8f, 0));
		Obj (name + " Muzzle Tip", muzzle, new Vector3 (0, 0, 0.5f));
		GameObject gun = Particles (name + " Gun", muzzle);
		gun.tag = "Enemy Bullet";
		if (weapon == LocalEnemyAI.Enemy_Waponary.Gun)
			Add<CollisionMessages> (gun, "_enemyAI", ai);
		GameObject bar = Obj (name + " Health Bar", unit, new Vector3 (0, 3, 0), ui: true);
		GameObject fill = Obj (name + " Health", bar, ui: true);
		GameObject explosion = Particles (name + " Explosion", unit);
		GameObject zone = unit;
		if (name == "Collider Unit") {
			zone = Obj (name + " Zone", unit);
			foreach (GameObject g in new[] { unit.transform.GetChild (0).gameObject, zone })
				Add<IndependentColliders> (g, "_localEnemyAi", ai);
		} else
			Add<BoxCollider> (unit, "size", new Vector3 (2, 2, 2));
		Add<BoxCollider> (zone, "size", new Vector3 (30, 30, 30), "isTrigger", true);
		Set (ai, "_enemyPositioning", LocalEnemyAI.Enemy_Position.Static, "_enemyNature", LocalEnemyAI.Explosive_Nature.Yes, "_healthBarVisibility", LocalEnemyAI.Health_Bar_Visibility.Yes,
			"_enemyWeaponary", weapon, "_lookAtPlayer", LocalEnemyAI.Enemy_Look_At_Player.Yes, "_playerTag", "Helicopter", "_shootingParticleSystem", gun.GetComponent<ParticleSystem> (),
			"_explosionParticles", explosion.GetComponent<ParticleSystem> (), "_localShootingPosition", muzzle.transform, "_shootingAwakingTime", 1f, "_shootingRate", 1f,
			"_loseAttackDeathRate", 3f, "_maxHealth", health, "_enemyMinDetectionDistance", 12f, "_enemyMaxDetectionDistance", 60f,
			"_bulletImpacts", new[] { new AudioClip ("Bullet Impact 1"), new AudioClip ("Bullet Impact 2") }, "_healthBar", fill.transform, "_healthBarTransfrom", bar.transform,
			"_localEnemyStack", stack, "_explosionSound", new AudioClip ("Explosion"), "_enemyBlip", Blip (name), "_mapRequied", true, "_healthBarContainer", bar,
			"_rotationalSmoothingSpeed", 3f, "_rotationTBABody", unit.transform);
		Set (ai, fields);
		return ai;
	}

	static void Independent<T> (string name, GameObject parent, Vector3 position, float health) where T : MonoBehaviour
	{
		GameObject unit = Obj (name, parent, position, "Enemy");
		unit.AddComponent<Renderer> ();
		Obj (name + " Aim", unit, new Vector3 (0, 0.5f, 0));
		GameObject bar = Obj (name + " Health Bar", unit, new Vector3 (0, 3, 0), ui: true);
		GameObject fill = Obj (name + " Health", bar, ui: true);
		Add<BoxCollider> (unit, "size", new Vector3 (2, 2, 2));
		Add<BoxCollider> (unit, "size", new Vector3 (30, 30, 30), "isTrigger", true);
		Add<T> (unit, "_playerTag", "Helicopter", "_explosionParticles", Particles (name + " Explosion", unit).GetComponent<ParticleSystem> (), "_maxHealth", health,
			"_healthBar", fill.transform, "_healthBarTransfrom", bar.transform, "_localEnemyStack", unit.AddComponent<EnemyStacks> (),
			"_explosionSound", new AudioClip ("Explosion"), "_enemyBlip", Blip (name), "_mapRequied", true, "_sendDestructionMessage", true);
	}

	static GameObject Blip (string name)
	{
		GameObject blip;
		if (_blips.TryGetValue (name, out blip))
			return blip;
		_blips [name] = blip = Obj (name + " Blip", ui: true);
		Add<Image> (blip, "sprite", new Sprite ("Blip"));
		blip.AddComponent<Blip> ();
		Engine.MarkPrefab (blip);
		return blip;
	}
}
