/*
 * Checks combat in scenes built with the Scene helpers: plasma balls hitting asteroids, the order
 * in which FXmanager uses its explosion pool, animation events that show pool entries, the cannon
 * volley and cooldown started through Dialog, target locking, and the reticle material. Each test
 * lays objects out along z, advances time with EngineHost.Frame or Run, and asserts what is shown,
 * what plays and where things end up. Pool is shared by two tests and CannonRig by two others, so
 * changing either moves the expectations of both.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests : Scene {
	/// <summary>
	/// Three explosion systems, each with an AudioSource, sit under the FX object and start
	/// inactive, so Shown finds an entry only once the manager activates it. They start at z -500,
	/// so a moved entry's position shows where the manager placed it.
	/// </summary>
	private static FXmanager Pool() {
		FXmanager fx = Add<FXmanager>("FX");
		fx.explosionFX = new ParticleSystem[3];
		for (int i = 0; i < 3; i++) {
			fx.explosionFX[i] = Add<ParticleSystem>("Explosion" + i, -500f);
			fx.explosionFX[i].gameObject.AddComponent<AudioSource>();
			fx.explosionFX[i].transform.parent = fx.transform;
			fx.explosionFX[i].gameObject.SetActive(false);
		}
		return fx;
	}

	[Fact]
	public void PlasmaBallExplodesAsteroidsFromTheLastPoolEntryBackwards() {
		FXmanager fx = Pool();
		Transform[] rocks = new Transform[4];
		for (int i = 0; i < 4; i++) {
			// The four asteroids stand in a row at z 50, 10 units apart in x, tagged Enemy and
			// given colliders so the ball can hit them.
			rocks[i] = Add<Asteroid>("Asteroid" + i, 50f, "Enemy").transform;
			rocks[i].position = new Vector3(10f * i, 0f, 50f);
			rocks[i].gameObject.AddComponent<Collider>();
		}
		PlasmaBall ball = Ball("Ball", -100f);
		Transform cannon = Point("Cannon", 0f);
		EngineHost.Frame();
		ball.Fire(cannon);
		// The ball starts from the cannon at z 0. The first asteroid still stands at 0.4 s and is
		// gone by 0.6 s, so the hit lands between those times. The explosion used is entry 2, the
		// last in the pool, and it is placed at the asteroid's z of 50.
		Run(0.4f);
		Assert.True(Shown("Asteroid0"));
		Run(0.2f);
		Assert.False(Shown("Asteroid0"));
		Assert.True(Shown("Explosion2") && fx.explosionFX[2].isPlaying && fx.explosionFX[2].audio.isPlaying);
		Assert.Equal(50f, Z(fx.explosionFX[2]));
		Assert.True(ball.hitFx.isPlaying);

		// Later hits take the pool from the end backwards and wrap around. After entry 2 come 1,
		// then 0, then 2 again. So shot i lands entry order[i-1] at asteroid i's x: 10 for entry
		// 1, 20 for entry 0, 30 for entry 2.
		int[] order = { 1, 0, 2 };
		for (int i = 1; i < 4; i++) {
			// Each shot starts at z 49, one unit short of the row and level with asteroid i in x,
			// so a single frame is enough for the hit.
			ball.Fire(Point("Cannon" + i, 49f, 10f * i));
			EngineHost.Frame();
			Assert.Equal(10f * i, fx.explosionFX[order[i - 1]].transform.position.x);
		}
	}

	[Fact]
	public void AnimationEventsShowEntriesAndIntroHomeHidesAll() {
		GameManager manager = Manager();
		FXmanager fx = Pool();
		// Smoke is an active child of the FX object with no pool entry. The final INTROHOME check
		// therefore shows that every child of the FX object is hidden, not just the three entries.
		new GameObject("Smoke").transform.parent = fx.transform;
		EventTrigger trigger = Add<EventTrigger>("Trigger");
		EngineHost.Frame();
		// Event names are off by one from entries: ep2_explosion2 shows entry 1, while
		// ep2_explosion1 and ep2_explosion3 show entries 0 and 2.
		trigger.OnEventTrigger("ep2_explosion2");
		Assert.True(Shown("Explosion1"));
		Assert.False(Shown("Explosion0") || Shown("Explosion2"));
		trigger.OnEventTrigger("ep2_explosion1");
		trigger.OnEventTrigger("ep2_explosion3");
		Assert.True(Shown("Explosion0") && Shown("Explosion2"));

		manager.StateTransition(State.INTROHOME);
		Assert.False(Shown("Explosion0") || Shown("Explosion1") || Shown("Explosion2") || Shown("Smoke"));
	}

	/// <summary>
	/// Two muzzles sit at x -1 and 1, with three balls per side parked at z -100, and one Enemy 100
	/// units ahead with radius 5, in line with the shots. A ball still at -100 has not fired, and
	/// one at z 0 or beyond has.
	/// </summary>
	private static PlasmaCannon CannonRig() {
		PlasmaCannon cannon = Add<PlasmaCannon>("Cannon");
		cannon.gameObject.AddComponent<AudioSource>();
		cannon.leftCannon = Point("LeftCannon", 0f, -1f);
		cannon.rightCannon = Point("RightCannon", 0f, 1f);
		cannon.leftBullets = new[] { Ball("L0", -100f), Ball("L1", -100f), Ball("L2", -100f) };
		cannon.rightBullets = new[] { Ball("R0", -100f), Ball("R1", -100f), Ball("R2", -100f) };
		Add<Collider>("Enemy", 100f, "Enemy").radius = 5f;
		return cannon;
	}

	[Fact]
	public void CannonsLockAndFireAVolleyThenCharge() {
		PlasmaCannon cannon = CannonRig();
		Radar radar = Add<Radar>("Radar");
		radar.radarSystem = Add<ParticleSystem>("RadarFx");
		TargetReticle reticle = Add<TargetReticle>("TargetReticle");
		Animator lockOn = Add<Animator>("Reticle");
		reticle.targetObject = lockOn.gameObject;
		reticle.coolDown = Add<Text>("CoolDown");
		Dialog dialog = Add<Dialog>("Dialog");
		EngineHost.Frame();
		Assert.False(Shown("RadarFx") || Shown("Reticle"));

		dialog.OnActivateCannons();
		Assert.True(cannon.audio.isPlaying && radar.radarSystem.isPlaying);
		Assert.True(Shown("RadarFx") && Shown("Reticle"));
		// Lock-on is reported within 0.6 s of activation, well before any ball leaves.
		Run(0.6f);
		Assert.True(lockOn.GetBool("isLockOn"));
		// No ball has left by 4.9 s. By 6.55 s the first left ball has fired while the right side
		// still waits. By 7.1 s all six are out, so the two sides fire in turn within about half a
		// second.
		Run(4.3f);
		Assert.Equal(-100f, Z(cannon.leftBullets[0]));
		Run(1.65f);
		Assert.True(Z(cannon.leftBullets[0]) >= 0f);
		Assert.Equal(-100f, Z(cannon.rightBullets[0]));
		Run(0.55f);
		for (int i = 0; i < 3; i++) {
			Assert.True(Z(cannon.leftBullets[i]) >= 0f && Z(cannon.rightBullets[i]) >= 0f);
		}
		Run(1f);
		// By 8.1 s the first left ball has struck, and its hit effect plays between z 90 and 100,
		// at the enemy 100 units ahead.
		Assert.True(cannon.leftBullets[0].hitFx.isPlaying);
		Assert.InRange(Z(cannon.leftBullets[0].hitFx), 90f, 100f);

		// The cooldown text counts down once a second: it reads 5 at 12.1 s, reads 1 at 16.1 s,
		// and is cleared at 17.1 s.
		Run(4f);
		Assert.Equal("Charging...\n5", reticle.coolDown.text);
		Run(4f);
		Assert.Equal("Charging...\n1", reticle.coolDown.text);
		Run(1f);
		Assert.Equal(string.Empty, reticle.coolDown.text);
		// Deactivating hides the radar, the reticle and the cooldown text, and stops the radar
		// effect straight away, with no time passing.
		dialog.OnDeactiveCannons();
		Assert.False(Shown("RadarFx") || Shown("Reticle") || Shown("CoolDown") || radar.radarSystem.isPlaying);
		// the volley already started ends; no new one follows its cooldown
		Run(3.5f);
		float z = Z(cannon.leftBullets[0]);
		Run(10.4f);
		Assert.Equal(z, Z(cannon.leftBullets[0]));
	}

	[Fact]
	public void LockNeedsHalfASecondUnbrokenOnTarget() {
		PlasmaCannon cannon = CannonRig();
		Transform enemy = GameObject.Find("Enemy").transform;
		Dialog dialog = Add<Dialog>("Dialog");
		// The enemy starts 50 units to the side, out of line with the muzzles, so no lock can
		// begin during the first 5.5 s.
		enemy.position = new Vector3(50f, 0f, 100f);
		EngineHost.Frame();
		dialog.OnActivateCannons();
		Run(5.5f);
		enemy.position = new Vector3(0f, 0f, 100f);
		Run(0.3f);
		// One frame off target throws away the 0.3 s already gained. Timing restarts when the
		// enemy comes back, so the left ball is still parked 1.85 s later and has fired by 2.15 s.
		enemy.position = new Vector3(50f, 0f, 100f);
		EngineHost.Frame();
		enemy.position = new Vector3(0f, 0f, 100f);
		Run(1.85f);
		Assert.Equal(-100f, Z(cannon.leftBullets[0]));
		Run(0.3f);
		Assert.True(Z(cannon.leftBullets[0]) >= 0f);
	}

	[Fact]
	public void PlasmaBallSleepsAfterItsAliveTime() {
		PlasmaBall ball = Ball("Ball", -100f);
		EngineHost.Frame();
		ball.Fire(Point("Cannon", 0f));
		// The ball still plays at 3.9 s and has stopped by 4.1 s. Its z is then fixed, and an
		// asteroid placed right there is neither removed nor sets off the hit effect or sound.
		Run(3.9f);
		Assert.True(ball.GetComponent<ParticleSystem>().isPlaying);
		Run(0.2f);
		float z = Z(ball);
		Run(1f);
		Assert.Equal(z, Z(ball));
		Assert.False(ball.GetComponent<ParticleSystem>().isPlaying);
		Asteroid rock = Add<Asteroid>("Asteroid", z, "Enemy");
		rock.gameObject.AddComponent<Collider>();
		EngineHost.Frame();
		Assert.True(Shown("Asteroid"));
		Assert.False(ball.hitFx.isPlaying || ball.audio.isPlaying);
	}

	[Fact]
	public void ReticleShowsLockedWhileAnEnemyIsBehindIt() {
		ReticleRaycaster raycaster = Add<ReticleRaycaster>("ReticleRay");
		raycaster.reticle = Add<Renderer>("ReticleImage");
		raycaster.reticleNormal = new Material();
		raycaster.reticleLocked = new Material();
		Collider enemy = Add<Collider>("Enemy", -100f, "Enemy");
		// Run(4f/60f) leaves the material unset, and one more frame sets it, so the check first
		// happens a few frames in. Each later step allows five frames for the change to show.
		Run(4f / 60f);
		Assert.Null(raycaster.reticle.material);
		EngineHost.Frame();
		Assert.Same(raycaster.reticleLocked, raycaster.reticle.material);

		// The enemy sits at negative z, behind the raycaster as the test name says. At -6000 it is
		// out of reach and the material returns to normal. Clearing its tag also restores normal,
		// so only objects tagged Enemy lock the reticle.
		enemy.transform.position = new Vector3(0f, 0f, -6000f);
		Run(5f / 60f);
		Assert.Same(raycaster.reticleNormal, raycaster.reticle.material);
		enemy.transform.position = new Vector3(0f, 0f, -100f);
		Run(5f / 60f);
		Assert.Same(raycaster.reticleLocked, raycaster.reticle.material);
		enemy.gameObject.tag = "Untagged";
		Run(5f / 60f);
		Assert.Same(raycaster.reticleNormal, raycaster.reticle.material);
	}
}
