/*
 * Checks the Gameplay scene through the Game host. Each test starts a fresh program with its own
 * prefs lines and drives it with console commands such as click, frames, hit, tilt, axis and call.
 * It then checks what show and prefs print. Play starts a level and clicks Start, and KillAll and
 * ShootDown carry a game to a win or a loss. Each Game sits in a using block, so its prefs file is
 * deleted when the test ends. Yaw and Angle fold printed Euler angles from 0..360 into -180..180,
 * so small turns either way can be compared.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests
{
	/// <summary>
	/// KillAll hits each of these names. Collider Unit Hull is a child collider, and the test at
	/// 805 shows that hits on it lower Collider Unit Health.
	/// </summary>
	static readonly string[] Enemies = { "Gun Unit", "Missile Unit", "Patrol Unit", "Collider Unit Hull", "Enemy Helicopter", "Enemy Tower" };

	/// <summary>Starts level 1 (or the prefs' level) and closes the objective.</summary>
	static Game Play (params string[] prefs)
	{
		// Any prefs given replace the Level=1 default entirely, so callers that need level 1 with
		// other keys pass "Level=1" themselves.
		Game g = new Game (prefs.Length == 0 ? new[] { "Level=1" } : prefs);
		g.Run ("load Gameplay", "click Start");
		return g;
	}

	static void KillAll (Game g)
	{
		// Shooting is switched on first. Each name then takes six bullet hits, whether or not
		// fewer would do, and the helper does not check that the enemies died.
		g.Run ("call Gamemanager OnShooting");
		foreach (string enemy in Enemies)
			for (int i = 0; i < 6; i++)
				g.Run ("hit \"" + enemy + "\" Bullet");
	}

	static void ShootDown (Game g)
	{
		// The Gun Unit is hit to alert it, and then given 35 frames. Twenty hits from its gun
		// follow; at 0.05 health per hit, as the test at 901 shows, they empty Player Health. The
		// last 61 frames let the Lose Dialog appear, since it opens between 59 and 61 frames after
		// the fatal hit.
		g.Run ("call Gamemanager OnShooting", "hit \"Gun Unit\" Bullet", "frames 35");
		for (int i = 0; i < 20; i++)
			g.Run ("hit Helicopter \"Gun Unit Gun\"");
		g.Run ("frames 61");
	}

	static float Yaw (Vector3 rotation) { return Angle (rotation.y); }

	/// <summary>
	/// For example, 350 gives -10 and 10 stays 10; exactly 180 is left as 180.
	/// </summary>
	static float Angle (float degrees) { return degrees > 180 ? degrees - 360 : degrees; }

	[Fact]
	public void LevelStartsFrozenOnItsObjectiveWithTheChosenHelicopter ()
	{
		// Without a Start click the level stays frozen, so the rotor does not turn during the
		// first 10 frames.
		using (Game g = new Game ("Level=20", "Active Helicopter=1", "1=0")) {
			g.Run ("load Gameplay");
			g.Shows ("Objective Text", "Level 20: destroy all 6 enemy units");
			g.Shows ("Helicopter Model 1", ": active");
			g.Shows ("Helicopter Model 0", ": inactive");
			g.Shows ("Next", "Next: inactive,");
			g.Shows ("Level 20(Clone)", ": active");
			Assert.Equal (new Vector3 (0, 1, 70), g.Get ("Gun Unit", "position"));
			g.Run ("frames 10");
			Assert.Equal (0, g.Get ("Main Rotor 1", "rotation").z);
			Assert.Contains ("time scale 0,", g.Run ("show"));
			g.Run ("click Start", "frames 5");
			g.Shows ("Objective", "Objective: inactive");
			// Five frames after Start the rotor is at 120 degrees, which is 24 degrees a frame.
			Assert.Equal (120, g.Get ("Main Rotor 1", "rotation").z, 1);
		}
		// Started through Play, the Next button still reads inactive, because its parent is
		// inactive.
		using (Game g = Play ())
			g.Shows ("Next", "Next: inactive under an inactive parent");
	}

	[Fact]
	public void PauseStopsTimeAndResumeGoesOn ()
	{
		using (Game g = Play ()) {
			// Pausing prints both ad lines, the interstitial before the video.
			Assert.Contains ("ad: interstitial\nad: video", g.Run ("click Pause"));
			Assert.Contains ("snapshot Dialog", g.Run ("show"));
			g.Shows ("Pause Dialog", ": active");
			float z = g.Get ("Main Rotor 0", "rotation").z;
			g.Run ("frames 5");
			// While paused, five frames leave the rotor's angle exactly unchanged.
			Assert.Equal (z, g.Get ("Main Rotor 0", "rotation").z);
			g.Run ("click Resume", "frames 5");
			Assert.Contains ("snapshot Gameplay", g.Run ("show"));
			g.Shows ("Pause Dialog", ": inactive");
			Assert.NotEqual (z, g.Get ("Main Rotor 0", "rotation").z);
		}
	}

	[Fact]
	public void WinUnlocksTheNextLevelOnceAndPaysEveryTime ()
	{
		// Cash goes from 50 to 150 and then to 250, so each win pays 100. Unlocked Levels stays 2
		// after the second win of level 1.
		using (Game g = Play ("Level=1", "Cash=50")) {
			KillAll (g);
			// The Win Dialog is still closed after 59 frames and opens within the next 2, and the
			// video ad is printed then.
			g.Run ("frames 59");
			g.Shows ("Win Dialog", ": inactive");
			Assert.Contains ("ad: video", g.Run ("frames 2"));
			g.Shows ("Win Dialog", ": active");
			Assert.Contains ("Unlocked Levels=2\n", g.Run ("prefs"));
			Assert.Contains ("Cash=150\n", g.Run ("prefs"));
			// Once the game is won, this call does not open the Lose Dialog.
			g.Run ("call Gamemanager GameCondition 1");
			g.Shows ("Lose Dialog", ": inactive");
			g.Run ("click Restart", "click Start");
			KillAll (g);
			g.Run ("frames 61");
			Assert.Contains ("Unlocked Levels=2\n", g.Run ("prefs"));
			Assert.Contains ("Cash=250\n", g.Run ("prefs"));
		}
		using (Game g = Play ()) {
			// Without a win, these two calls open the Lose Dialog and leave the Win Dialog closed.
			g.Run ("call Gamemanager GameCondition 1", "call Gamemanager GameCondition 0");
			g.Shows ("Lose Dialog", ": active");
			g.Shows ("Win Dialog", ": inactive");
		}
	}

	[Fact]
	public void AfterTheGameMainMenuNextAndRestartLeadOn ()
	{
		// Winning level 3 and clicking Next stores Level=4 and goes to the Splash scene. There,
		// Continue opens Level Selection instead of the Main Panel.
		using (Game g = Play ("Level=3", "Unlocked Levels=5")) {
			KillAll (g);
			g.Run ("frames 61", "click Next");
			Assert.Contains ("Level=4", g.Run ("prefs"));
			Assert.Contains ("scene Splash", g.Run ("show"));
			g.Run ("click Continue");
			g.Shows ("Level Selection", ": active");
			g.Shows ("Main Panel", ": inactive");
		}
		using (Game g = Play ()) {
			ShootDown (g);
			g.Run ("click Restart");
			g.Shows ("Objective", ": active");
			g.Run ("click Start");
			ShootDown (g);
			g.Run ("click \"Main Menu\"");
			Assert.Contains ("scene Splash", g.Run ("show"));
		}
	}

	[Fact]
	public void GunsFireWhileHeldAndSmallMissilesAlternateUntilNoneAreLeft ()
	{
		// With upgradeH1=2 all four muzzles play while shooting. With upgradeH1=1, further down,
		// Upgrade Gun 2 stays inactive.
		using (Game g = Play ("Level=1", "upgradeH1=2")) {
			g.Shows ("Upgrade Gun Body", ": active");
			g.Run ("call Gamemanager OnShooting");
			foreach (string gun in new[] { "Gun Muzzle 1", "Gun Muzzle 2", "Upgrade Gun 1", "Upgrade Gun 2" })
				g.Shows (gun, "ParticleSystem playing");
			g.Shows ("Gamemanager", "AudioSource Gun Loop playing loop");
			g.Run ("call Gamemanager OnStopShooting");
			g.Shows ("Upgrade Gun 2", "ParticleSystem stopped");
			g.Shows ("Gamemanager", "AudioSource Gun Loop stopped");
			g.Run ("click Missile");
			g.Shows ("Small Missile 1", "emitted 1");
			g.Shows ("Small Missile Smoke 1", "emitted 1");
			g.Shows ("Small Missile Count", "\"4\"");
			// The count starts at 5, since the first click leaves 4. The clicks alternate
			// launchers 1, 2, 1, 2, 1, so launcher 1 emits 3 and launcher 2 emits 2. The sixth
			// click, at a count of 0, emits nothing.
			g.Run ("click Missile", "click Missile", "click Missile", "click Missile", "click Missile");
			g.Shows ("Small Missile 1", "emitted 3");
			g.Shows ("Small Missile 2", "emitted 2");
			g.Shows ("Small Missile Count", "\"0\"");
		}
		using (Game g = Play ("Level=1", "upgradeH1=1")) {
			g.Shows ("Upgrade Gun 2", ": inactive");
			g.Run ("call Gamemanager OnShooting");
			g.Shows ("Upgrade Gun 1", "ParticleSystem playing");
		}
	}

	[Fact]
	public void TiltPitchesAndTurnsTheCraftAndTheJoystickFliesItWithinBounds ()
	{
		using (Game g = Play ()) {
			// The Tilt Horizontal axis alone, with the default tilt, leaves the yaw at 0.
			g.Run ("axis \"Tilt Horizontal\" 1", "frames 30");
			Assert.Equal (0, Yaw (g.Get ("Helicopter", "rotation")), 1);
			// This tilt turns the craft to a yaw of 60 and a pitch of about 347, that is -13
			// degrees.
			g.Run ("tilt 0 -0.5 -0.866", "frames 90");
			Vector3 rotation = g.Get ("Helicopter", "rotation");
			Assert.Equal (347, rotation.x, 0.5f);
			Assert.Equal (60, rotation.y, 0.5f);
			g.Run ("tilt 0 0 -1", "axis \"Tilt Horizontal\" 0", "axis Vertical 1", "frames 30");
			Vector3 position = g.Get ("Helicopter", "position");
			// Flown forward at a yaw of 60, the craft moves along its heading, so x/z equals tan
			// 60, about 1.732.
			Assert.Equal (Math.Tan (60 * Math.PI / 180), position.x / position.z, 1);
			// The engine's pitch is between 1.1 and 1.2 while flying, and it falls to 0.8–0.9
			// within 60 frames of letting go.
			Assert.InRange (g.Value ("Helicopter", "pitch"), 1.1f, 1.2f);
			g.Shows ("Helicopter", "AudioSource Engine playing loop");
			g.Run ("frames 600");
			// After 600 more frames x stops at exactly 150, the bound of the flying area.
			Assert.Equal (150, g.Get ("Helicopter", "position").x);
			g.Run ("axis Vertical 0", "frames 60");
			Assert.InRange (g.Value ("Helicopter", "pitch"), 0.8f, 0.9f);
		}
	}

	[Fact]
	public void TiltAndJoystickDriveTheAnimatorsAndEaseBack ()
	{
		using (Game g = Play ()) {
			g.Run ("tilt 0 -0.5 -0.866", "axis \"Tilt Horizontal\" 1", "axis Vertical 1", "frames 150");
			Assert.Equal (0.667f, g.Value ("Pitch Animator", "X-Motion"), 2);
			Assert.Equal (1, g.Value ("Roll Animator", "Y-Motion"), 2);
			Assert.Equal (1, g.Value ("Stick Animator", "JY-Motion"), 2);
			g.Run ("tilt 0 0 -1", "axis Vertical 0", "frames 1");
			// One frame after release, the stick value drops from 1 by 2/30 and the roll value
			// drops by 3/30. After 150 more frames the stick is back at 0.
			Assert.Equal (1 - 2f / 30, g.Value ("Stick Animator", "JY-Motion"), 2);
			Assert.Equal (1 - 3f / 30, g.Value ("Roll Animator", "Y-Motion"), 2);
			g.Run ("frames 150");
			Assert.Equal (0, g.Value ("Stick Animator", "JY-Motion"), 2);
		}
	}

	[Fact]
	public void TargetingAimsAtAVisibleEnemyInTheWindowUntilItIsGone ()
	{
		using (Game g = Play ()) {
			g.Run ("frames 2");
			// With the Gun Unit in view, the targeting overlay is dark red and the muzzle yaw is
			// about 0.85 degrees.
			g.Shows ("Targeting", "GUITexture color RGBA(0.5, 0, 0, 0.3)");
			Assert.Equal (0.85f, Yaw (g.Get ("Gun Muzzle 1", "rotation")), 0.5f);
			g.Run ("call Gamemanager OnShooting", "hit \"Gun Unit\" Bullet", "hit \"Gun Unit\" Bullet", "hit \"Gun Unit\" Bullet", "frames 95");
			// After three hits on the Gun Unit and 95 frames, the muzzle has swung to a yaw
			// between -30 and -5.
			Assert.InRange (Yaw (g.Get ("Gun Muzzle 1", "rotation")), -30, -5);
			g.Run ("tilt 0 -0.707 -0.707", "axis \"Tilt Horizontal\" 1", "frames 120");
			g.Shows ("Targeting", "GUITexture color RGBA(0.6, 1, 1, 0.2)");
		}
	}

	[Fact]
	public void GuidedMissilesLockAndFireOnlyForLaterHelicopters ()
	{
		// Helicopter 1 starts with 4 guided missiles. The lock shows after 2 frames, and firing
		// spends one and spawns a Player Missile.
		using (Game g = Play ("Level=1", "Active Helicopter=1", "1=0")) {
			g.Shows ("Missile Count", "\"4\"");
			g.Run ("frames 2");
			g.Shows ("Missile Lock", ": active");
			g.Run ("click \"Fire Missile\"");
			g.Shows ("Missile Count", "\"3\"");
			g.Shows ("Player Missile(Clone)", ": active");
		}
		using (Game g = Play ("Level=1", "Active Helicopter=1", "1=0")) {
			// Turned left and backing off, the locked Gun Unit leaves missile range; the Patrol Unit then comes into it.
			g.Run ("frames 2", "tilt 0 -0.5 -0.866", "axis \"Tilt Horizontal\" -1", "frames 100", "tilt 0 0 -1", "axis \"Tilt Horizontal\" 0");
			g.Run ("axis Vertical -1", "frames 110", "axis Vertical 0", "frames 30", "click \"Fire Missile\"");
			// With nothing in range, Fire Missile spends nothing; 210 frames later a shot does
			// spend one.
			g.Shows ("Missile Count", "\"4\"");
			g.Run ("frames 210", "click \"Fire Missile\"");
			g.Shows ("Missile Count", "\"3\"");
		}
		// The default helicopter has no guided missiles: its button is inactive and its count
		// shows 0.
		using (Game g = Play ()) {
			g.Shows ("Fire Missile", ": inactive");
			g.Shows ("Missile Count", "\"0\"");
		}
	}

	[Fact]
	public void MissilesFlyExplodeOnTheirTargetAndReturnToAPoolThatCanRunOut ()
	{
		using (Game g = Play ("Level=1", "Active Helicopter=1", "1=0")) {
			// Four shots leave one in the count.
			g.Run ("frames 2", "click \"Fire Missile\"", "click \"Fire Missile\"", "click \"Fire Missile\"", "click \"Fire Missile\"");
			g.Shows ("Missile Count", "\"1\"");
			g.Run ("frames 10");
			Vector3 flying = g.Get ("Player Missile(Clone)", "position");
			Assert.InRange (flying.z, 15, 30);
			g.Run ("frames 30");
			// The explosion lands at z 68–70, near the Gun Unit at z 70, and empties its health.
			Assert.InRange (g.Get ("Explosion(Clone)", "position").z, 68, 70);
			g.Shows ("Gun Unit Health", "scale (0, 1, 1)");
			g.Run ("frames 60");
			g.Shows ("Explosion(Clone)", "Explosion(Clone): inactive");
			// Sixty frames later both clones are inactive, and the missile is back at the origin.
			g.Shows ("Player Missile(Clone)", "Player Missile(Clone): inactive, position (0, 0, 0)");
			// Two clicks from a count of 1 end at 0, not below it.
			g.Run ("frames 2", "click \"Fire Missile\"", "click \"Fire Missile\"");
			g.Shows ("Missile Count", "\"0\"");
		}
	}

	[Fact]
	public void AHitUnitAttacksSeenOutOfRangeThenStopsAndCanBeAlertedAgain ()
	{
		using (Game g = Play ()) {
			g.Run ("call Gamemanager OnShooting", "hit \"Gun Unit\" Bullet", "frames 35");
			// Alerted by one hit, the Gun Unit fires once within 35 frames and four times within
			// 125. It fires nothing in the next 60 frames. A new hit brings two more shots within
			// 70 frames.
			g.Shows ("Gun Unit Gun", "emitted 1");
			g.Run ("frames 90");
			g.Shows ("Gun Unit Gun", "emitted 4");
			g.Run ("frames 60");
			g.Shows ("Gun Unit Gun", "emitted 4");
			g.Run ("hit \"Gun Unit\" Bullet", "frames 70");
			g.Shows ("Gun Unit Gun", "emitted 6");
		}
	}

	[Fact]
	public void UnitsAimMediumInRangeAndStrongInTheTriggerZone ()
	{
		using (Game g = Play ()) {
			g.Run ("axis Vertical 1", "frames 40", "axis Vertical 0", "frames 200");
			float distance = Vector3.Distance (g.Get ("Helicopter", "position"), new Vector3 (0, 1, 70));
			// The first flight leaves the craft 30–60 units from the Gun Unit's spot at (0, 1,
			// 70).
			Assert.InRange (distance, 30, 60);
			g.Run ("call Gamemanager OnShooting", "hit \"Gun Unit\" Bullet", "frames 35");
			Vector3 spot = g.Get ("Helicopter", "position"), muzzle = g.Get ("Gun Unit Muzzle", "position");
			string[] aims = Enumerable.Range (0, 30).Select (i => {
				g.Run ("frames 30");
				Vector3 r = g.Get ("Gun Unit Muzzle", "rotation"), forward = Quaternion.Euler (r.x, r.y, r.z) * Vector3.forward;
				// Forward is a unit vector, so muzzle + forward * dot(spot - muzzle, forward) is
				// the point on the aim line nearest the spot. Subtracting spot gives the miss
				// offset, which is rounded to 4-unit steps in x and y. Thirty samples must show 2
				// or 3 distinct offsets.
				Vector3 aim = muzzle + forward * ((spot.x - muzzle.x) * forward.x + (spot.y - muzzle.y) * forward.y + (spot.z - muzzle.z) * forward.z) - spot;
				return Mathf.Round (aim.x / 4) + " " + Mathf.Round (aim.y / 4);
			}).Distinct ().ToArray ();
			Assert.InRange (aims.Length, 2, 3);
		}
		using (Game g = Play ()) {
			// The longer flight ends inside the trigger zone. There the muzzle's pitch must match
			// the direct line to the player within 1 degree.
			g.Run ("axis Vertical 1", "frames 100", "axis Vertical 0", "frames 150");
			for (int i = 0; i < 5; i++) {
				Vector3 toPlayer = g.Get ("Helicopter", "position") - g.Get ("Gun Unit Muzzle", "position");
				// Unity's x rotation is positive downward, hence -y. For example, a player 10
				// above and 10 away horizontally gives -45.
				Assert.Equal (Mathf.Atan2 (-toPlayer.y, (float)Math.Sqrt (toPlayer.x * toPlayer.x + toPlayer.z * toPlayer.z)) * Mathf.Rad2Deg, Angle (g.Get ("Gun Unit Muzzle", "rotation").x), 1f);
				g.Run ("frames 30");
			}
		}
	}

	[Fact]
	public void AnAlertUnitFacesThePlayerPausesItsPathAndTakesHitsOnItsChildColliders ()
	{
		using (Game g = Play ()) {
			g.Run ("call Gamemanager OnShooting", "hit \"Patrol Unit\" Bullet", "frames 30");
			// One hit pauses the Patrol Unit's path and turns it to a yaw of -170 to -150. After
			// 150 frames it moves again.
			g.Shows ("Patrol Unit", "splineMove paused");
			Assert.InRange (Yaw (g.Get ("Patrol Unit", "rotation")), -170, -150);
			g.Run ("frames 150");
			g.Shows ("Patrol Unit", "splineMove moving");
			g.Run ("hit \"Collider Unit Hull\" Bullet");
			// One bullet on the hull takes Collider Unit Health to 0.6.
			g.Shows ("Collider Unit Health", "scale (0.6, 1, 1)");
		}
	}

	[Fact]
	public void EnteringATriggerZoneAlertsTheLevelsOtherUnits ()
	{
		using (Game g = Play ()) {
			// Flying into the zone makes the Patrol Unit fire and launch an Enemy Missile. Within
			// 70 more frames Player Health drops below 0.8.
			g.Run ("axis Vertical 1", "frames 120", "axis Vertical 0", "frames 80");
			g.Shows ("Patrol Unit Gun", "emitted");
			Assert.True (g.Value ("Patrol Unit Gun", "emitted") >= 1);
			g.Shows ("Enemy Missile(Clone)", "Enemy Missile(Clone): active");
			g.Run ("frames 70");
			Assert.InRange (g.Get ("Player Health", "scale").x, 0, 0.8f);
		}
	}

	[Fact]
	public void AUnitKilledByItsFirstHitStartsNoAttack ()
	{
		using (Game g = Play ("Level=1", "Active Helicopter=1", "1=0")) {
			// The missile kills the Gun Unit with its first hit, and its gun emits nothing in the
			// following 150 frames.
			g.Run ("frames 2", "click \"Fire Missile\"", "frames 40");
			g.Shows ("Gun Unit Health", "scale (0, 1, 1)");
			g.Run ("frames 150");
			g.Shows ("Gun Unit Gun", "emitted 0");
		}
	}

	[Fact]
	public void EveryGameStartsWithNoAlertRunning ()
	{
		using (Game g = Play ("Level=4", "Unlocked Levels=5")) {
			// The same flight is played twice in one program, the second time reached through the
			// menus. Both games must show the same pause and shot count.
			for (int game = 0; game < 2; game++) {
				g.Run ("axis Vertical 1", "frames 120", "axis Vertical 0", "frames 100");
				g.Shows ("Patrol Unit", "splineMove paused");
				g.Shows ("Patrol Unit Gun", "emitted 2");
				g.Run ("click Pause", "click \"Main Menu\"", "click Continue", "click Play", "click Battle", "click \"Level 4\"", "click Start");
			}
		}
	}

	[Fact]
	public void APatrolUnitAloneKeepsTheAlertRunning ()
	{
		using (Game g = Play ()) {
			// The route keeps the Gun Unit silent until the final backward move, after which it
			// has fired at least once.
			g.Run ("axis Horizontal 1", "frames 96", "axis Horizontal 0", "axis Vertical 1", "frames 165", "axis Vertical 0", "frames 390");
			g.Run ("axis Horizontal -1", "frames 20", "axis Horizontal 0", "frames 60");
			g.Shows ("Gun Unit Gun", "emitted 0");
			g.Run ("axis Vertical -1", "frames 15", "axis Vertical 0", "frames 60");
			Assert.True (g.Value ("Gun Unit Gun", "emitted") >= 1);
		}
	}

	[Fact]
	public void EnemiesTakeTheChosenHelicoptersDamageAndDie ()
	{
		using (Game g = Play ("Level=1", "Active Helicopter=1", "1=0")) {
			g.Run ("call Gamemanager OnShooting", "hit \"Gun Unit\" Bullet", "frames 30");
			// With Helicopter 1, one bullet leaves the Gun Unit at 0.4, and one small missile then
			// finishes it.
			g.Shows ("Gun Unit Health", "scale (0.4, 1, 1)");
			Assert.Equal (180, g.Get ("Gun Unit Health Bar", "rotation").y, 5f);
			g.Run ("click Missile", "hit \"Gun Unit\" \"Small Missile 1\"");
			g.Shows ("Gun Unit Health", "scale (0, 1, 1)");
			g.Shows ("Gun Unit Explosion", "ParticleSystem playing");
			g.Shows ("Gun Unit", "Renderer color RGBA(0, 0, 0, 1)");
			// The dead unit turns black and its minimap blip is removed.
			Assert.Contains ("error: no object Gun Unit Blip(Clone)", g.Run ("show \"Gun Unit Blip(Clone)\""));
			g.Run ("hit \"Collider Unit Hull\" Bullet", "hit \"Collider Unit Hull\" Bullet");
			// Two bullets on the hull leave the Collider Unit white, with its explosion not
			// playing.
			g.Shows ("Collider Unit", "Renderer color RGBA(1, 1, 1, 1)");
			g.Shows ("Collider Unit Explosion", "ParticleSystem stopped");
			g.Run ("frames 89");
			g.Shows ("Gun Unit", "Gun Unit: active");
			// The dead Gun Unit becomes inactive between 89 and 91 frames after its death.
			g.Run ("frames 2");
			g.Shows ("Gun Unit", "Gun Unit: inactive");
		}
	}

	[Fact]
	public void IndependentEnemiesTakeHitsAlertTheLevelAndDie ()
	{
		foreach (string enemy in new[] { "Enemy Helicopter", "Enemy Tower" })
			using (Game g = Play ()) {
				g.Run ("call Gamemanager OnShooting", "hit \"" + enemy + "\" Bullet", "frames 20");
				// One bullet leaves each independent enemy at 0.71. The Gun Unit turns by at least
				// 10 degrees, so the level is alerted.
				g.Shows (enemy + " Health", "scale (0.71, 1, 1)");
				Assert.InRange (Math.Abs (Yaw (g.Get ("Gun Unit", "rotation"))), 10, 180);
				g.Run ("hit \"" + enemy + "\" Bullet", "hit \"" + enemy + "\" Bullet", "hit \"" + enemy + "\" Bullet");
				g.Shows (enemy + " Explosion", "ParticleSystem playing");
				g.Shows (enemy, "Renderer color RGBA(0, 0, 0, 1)");
				g.Run ("frames 91");
				// After the fourth hit each enemy explodes and turns black, and it is inactive 91
				// frames later.
				g.Shows (enemy, enemy + ": inactive");
			}
	}

	[Fact]
	public void EnemyFireHurtsThePlayerUntilTheHelicopterExplodesAndTheGameIsLost ()
	{
		using (Game g = Play ()) {
			g.Run ("call Gamemanager OnShooting", "hit \"Gun Unit\" Bullet", "frames 35", "hit Helicopter \"Gun Unit Gun\"");
			// Each hit costs 0.05, so this 1 hit and the 19 below empty the bar.
			g.Shows ("Player Health", "scale (0.95, 1, 1)");
			g.Run ("frames 1");
			// The damage overlay's alpha is 0.18–0.2 one frame after a hit and fades to 0.01–0.05
			// within 30 frames.
			Assert.InRange (g.Value ("Damage Overlay", "RGBA(1, 1, 1,"), 0.18f, 0.2f);
			g.Run ("frames 30");
			Assert.InRange (g.Value ("Damage Overlay", "RGBA(1, 1, 1,"), 0.01f, 0.05f);
			for (int i = 0; i < 19; i++)
				g.Run ("hit Helicopter \"Gun Unit Gun\"");
			g.Shows ("Player Health", "scale (0, 1, 1)");
			g.Shows ("Player Explosion(Clone)", ": active", "ParticleSystem playing");
			// On death the craft's collider is disabled. Its audio source stops, with one
			// explosion one-shot played.
			g.Shows ("Helicopter", "BoxCollider size (3, 3, 3) disabled", "AudioSource stopped, pitch 1, one-shots 1, last Player Explosion");
			g.Shows ("Gun Muzzle 1", "inactive");
			g.Run ("frames 59");
			g.Shows ("Lose Dialog", ": inactive");
			g.Run ("frames 2");
			// The Lose Dialog opens between 59 and 61 frames after the fatal hit.
			g.Shows ("Lose Dialog", ": active");
		}
	}

	[Fact]
	public void MinimapBlipsFollowTheEnemiesTurnedWithThePlayerInsideTheMap ()
	{
		using (Game g = Play ()) {
			g.Run ("frames 2");
			// The Gun Unit at z 70 gives a blip at y 35, half its distance, with world z mapped to
			// the map's y.
			Assert.Equal (new Vector3 (0, 35, 0), g.Get ("Gun Unit Blip(Clone)", "position"));
			Assert.Equal (new Vector3 (-5, 50, 0), g.Get ("Collider Unit Blip(Clone)", "position"));
			g.Run ("tilt 0 -0.707 -0.707", "axis \"Tilt Horizontal\" 1", "frames 120");
			// After the turn the blip is rotated with the player's heading and lies left of and
			// above the center.
			Vector3 blip = g.Get ("Gun Unit Blip(Clone)", "position");
			Assert.Equal (-28.5f, blip.x, 0.5f);
			Assert.Equal (16.4f, blip.y, 0.5f);
		}
	}

	[Fact]
	public void ImpactsSplashOnWaterSparkElsewhereAndSound ()
	{
		using (Game g = Play ()) {
			g.Run ("call Gamemanager OnShooting", "hit Water Bullet");
			// Bullet impacts enable the water splash on Water and the ground sparks elsewhere by
			// setting max to 1000 or 0. The Bullet itself plays no sound.
			g.Shows ("Gun Muzzle 1 Water Splash", "max 1000");
			g.Shows ("Gun Muzzle 1 Ground Sparks", "max 0");
			g.Run ("hit Ground Bullet");
			g.Shows ("Gun Muzzle 1 Water Splash", "max 0");
			g.Shows ("Gun Muzzle 1 Ground Sparks", "max 1000");
			g.Shows ("Bullet", "one-shots 0");
			g.Run ("click Missile", "hit Ground \"Small Missile 1\"");
			g.Shows ("Small Missile 1", "last Ground Explosion");
			g.Run ("hit \"Gun Unit\" Bullet", "hit \"Patrol Unit\" Bullet", "frames 35", "hit Helicopter \"Gun Unit Gun\"");
			// An enemy gun's hit on the player plays Bullet Impact on the shooting unit. The
			// Patrol Unit plays nothing until its own gun hits.
			g.Shows ("Gun Unit", "last Bullet Impact");
			g.Shows ("Patrol Unit", "one-shots 0");
			g.Run ("hit Helicopter \"Patrol Unit Gun\"");
			g.Shows ("Patrol Unit", "one-shots 1, last Bullet Impact");
		}
	}

	[Fact]
	public void InterfaceScalesWithTheScreenAndRotorsSpin ()
	{
		using (Game g = Play ()) {
			// The y scale is screen width over height: 1280 / 720 ≈ 1.78.
			Assert.Equal (new Vector3 (1, 1.78f, 0), g.Get ("Scaled Interface", "scale"));
			g.Run ("frames 5");
			Assert.Equal (120, g.Get ("Main Rotor 0", "rotation").z, 1);
		}
	}
}
