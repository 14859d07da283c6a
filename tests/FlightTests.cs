/*
 * Covers the player's flight: the warp back when the ship strays too far, speed and engine sound
 * in each state, collecting stars that light the jump gate and start the warp, the warp's
 * starfield and sound, swapping space zones, and the crash and respawn after hitting an enemy.
 * Ship builds a Fly tagged Player with its engine AudioSource. Each assert pins behaviour between
 * two known times reached by Run steps.
 */
using UnityEngine;
using Xunit;

public class FlightTests : Scene {
	private static Fly Ship(float z) {
		Fly fly = Add<Fly>("Ship", z, "Player");
		fly.engineSound = fly.gameObject.AddComponent<AudioSource>();
		return fly;
	}

	[Fact]
	public void ShipGoneTooFarIsPutBackOnceAndCanGoAgain() {
		// The ship starts at z 4000 and its spawn point is at 3900.
		Fly fly = Ship(4000f);
		Add<SpaceLevels>("SpaceLevels").playerSpawn = Point("PlayerSpawn", 3900f);
		Animator fader = Fader();
		// The fade starts between 5.9 and 7.2 s, and by then the ship has flown past 4300. By 8.5
		// s it is back near the 3900 spawn.
		Run(5.9f);
		Assert.False(White(fader));
		Run(1.3f);
		Assert.True(White(fader));
		Assert.True(Z(fly) > 4300f);
		Run(1.3f);
		Assert.True(Z(fly) < 3930f);
		// still too far, but no second event before the warp back
		Run(1f);
		// One second later the ship is above 3960 and no new warp has begun. By 15.5 s it has been
		// put back a second time, so each warp finishes before the next can start.
		Assert.True(Z(fly) > 3960f);
		Run(6f);
		Assert.True(Z(fly) < 3930f);
	}

	[Fact]
	public void SpeedAndEngineSoundFollowTheStates() {
		GameManager manager = Manager();
		Fly fly = Ship(0f);
		EngineHost.Frame();
		// Under WARPGATE the ship holds still, and z does not change over a second.
		manager.StateTransition(State.WARPGATE);
		float z = Z(fly);
		Run(1f);
		Assert.Equal(z, Z(fly));
		manager.StateTransition(State.STARTASTEROIDS);
		Assert.True(fly.engineSound.mute);
		// STARTASTEROIDS mutes the engine and INTROASTEROIDSDONE unmutes it. After that the ship
		// covers 50 units in one second, within 1.
		manager.StateTransition(State.INTROASTEROIDSDONE);
		Assert.False(fly.engineSound.mute);
		Run(1f);
		Assert.Equal(z + 50f, Z(fly), 1f);
		// ARRIVEDSTATION mutes the engine again and sets the speed to 0.
		manager.StateTransition(State.ARRIVEDSTATION);
		Assert.True(fly.engineSound.mute);
		Assert.Equal(0f, fly.speed);
	}

	[Fact]
	public void CollectingLightsTheGateAndWarps() {
		GameManager manager = Manager();
		Add<Collector>("Ship", 0f, "Player").gameObject.AddComponent<Collider>();
		JumpGateLights gate = Add<JumpGateLights>("GateLights", 500f);
		gate.blinkingLight = new Material();
		gate.solidLight = new Material();
		gate.electricBall = Add<ParticleSystem>("ElectricBall", 500f);
		// The two bulbs are children of the gate, and the asserts show them lit in child order,
		// light0 first.
		Renderer[] bulbs = { Add<Renderer>("light0", 500f), Add<Renderer>("light1", 500f) };
		Collider[] stars = { Add<Collider>("Star0", 100f, "Collectable"), Add<Collider>("Star1", 200f, "Collectable") };
		foreach (Renderer bulb in bulbs) bulb.transform.parent = gate.transform;
		Add<JumpGate>("JumpGate", 500f).parts = new[] { new GameObject("GatePart") };
		EngineHost.Frame();
		Assert.Same(gate.blinkingLight, bulbs[0].material);
		// Before any star is collected the first bulb blinks and the electric ball has size 25.
		Assert.Equal(25f, gate.electricBall.startSize);

		// Moving a star onto the Collector at z 0 collects it on the next frame. Each star turns
		// the next bulb solid and grows the ball by 5, from 25 to 30 to 35. Only the second star
		// moves TITLE to WARPGATE.
		stars[0].transform.position = Vector3.zero;
		EngineHost.Frame();
		Assert.False(Shown("Star0"));
		Assert.Same(gate.solidLight, bulbs[0].material);
		Assert.Same(gate.blinkingLight, bulbs[1].material);
		Assert.Equal(30f, gate.electricBall.startSize);
		Assert.Equal(State.TITLE, manager.currentState);

		stars[1].transform.position = Vector3.zero;
		EngineHost.Frame();
		Assert.Same(gate.solidLight, bulbs[1].material);
		Assert.Equal(35f, gate.electricBall.startSize);
		Assert.Equal(State.WARPGATE, manager.currentState);
		// The gate's parts are hidden between 5.9 and 6.1 s into WARPGATE.
		Run(5.9f);
		Assert.True(Shown("GatePart"));
		Run(0.2f);
		Assert.False(Shown("GatePart"));
	}

	[Fact]
	public void WarpStartsAndStopsWithTheStates() {
		GameManager manager = Manager();
		Animator fader = Fader();
		Animator starfield = Add<Animator>("Starfield");
		Renderer stars = starfield.gameObject.AddComponent<Renderer>();
		WarpSpeed warp = starfield.gameObject.AddComponent<WarpSpeed>();
		warp.audioSrc = starfield.gameObject.AddComponent<AudioSource>();
		warp.audioWarpLoop = new AudioClip();
		EngineHost.Frame();
		manager.StateTransition(State.WARPGATE);
		// From WARPGATE: the fade is white between 5.9 and 6.1 s, and by 6.6 s the warp sound
		// plays with the stars off. The fade clears by 7.3 s. By 8.1 s the stars are back with
		// isWarp set and the loop clip playing in a loop.
		Run(5.9f);
		Assert.False(White(fader) || warp.audioSrc.isPlaying);
		Run(0.2f);
		Assert.True(White(fader));
		Run(0.5f);
		Assert.True(warp.audioSrc.isPlaying);
		Assert.False(stars.enabled);
		Run(0.7f);
		Assert.False(White(fader));
		Run(0.8f);
		Assert.True(stars.enabled && starfield.GetBool("isWarp") && warp.audioSrc.loop);
		Assert.Same(warp.audioWarpLoop, warp.audioSrc.clip);

		// At 15.1 s the state is STARTASTEROIDS and the fade is white. By 16.1 s the stars, isWarp
		// and the loop are off, and by 18.1 s the fade has cleared.
		Run(7f);
		Assert.Equal(State.STARTASTEROIDS, manager.currentState);
		Assert.True(White(fader) && stars.enabled);
		Run(1f);
		Assert.False(stars.enabled || starfield.GetBool("isWarp") || warp.audioSrc.loop);
		Run(2f);
		Assert.False(White(fader));

		// WARPHOME turns the stars off for a while: they are still off at 2.1 s and back by 2.4 s.
		manager.StateTransition(State.WARPHOME);
		Run(2.1f);
		Assert.False(stars.enabled);
		Run(0.3f);
		Assert.True(stars.enabled);
	}

	[Fact]
	public void ZonesChangeForTheAsteroidsAndHome() {
		GameManager manager = Manager();
		GameObject assets = new GameObject("Assets");
		// The prefabs live under the inactive Assets object, so Shown finds only their active
		// clones, named with (Clone).
		assets.SetActive(false);
		System.Func<string, GameObject> prefab = name => {
			GameObject p = new GameObject(name);
			p.transform.parent = assets.transform;
			return p;
		};
		SpaceLevels levels = Add<SpaceLevels>("SpaceLevels");
		levels.spaceLevels = new SpaceLevel[3];
		for (int i = 0; i < 3; i++) {
			levels.spaceLevels[i] = new SpaceLevel { levelPrefab = prefab("Zone" + i), starMaterial = new Material() };
		}
		Skybox left = Add<Skybox>("CameraLeft"), right = Add<Skybox>("CameraRight");
		levels.cameraLeft = left.transform;
		levels.cameraRight = right.transform;
		levels.collectables = new GameObject("Collectables");
		levels.jumpGate = new GameObject("JumpGate");
		levels.asteroidsPrefab = prefab("Asteroids");
		levels.spaceStationPrefab = prefab("Station");
		levels.spaceStationPrefab.AddComponent<Collider>().enabled = false;
		GameObject model = prefab("StationModel");
		model.transform.parent = levels.spaceStationPrefab.transform;
		model.SetActive(false);
		levels.spaceStationPrefab.AddComponent<SpaceStation>().spaceStation = model;
		levels.spaceStationSpawn = Point("StationSpawn", 400f);
		levels.jumpGateSpawn = Point("JumpGateSpawn", 300f);
		new GameObject("SpaceScene1");
		Transform ship = Point("Ship", 0f);
		ship.gameObject.tag = "Player";
		EngineHost.Frame();

		manager.StateTransition(State.STARTASTEROIDS);
		// Under STARTASTEROIDS, SpaceScene1 is hidden between 1.2 and 1.3 s. Zone1's clone then
		// shows, with its star material on both cameras. The collectables, gate and asteroids are
		// hidden by 1.6 s, and the asteroids clone shows by 1.9 s.
		Run(1.2f);
		Assert.True(Shown("SpaceScene1"));
		Run(0.1f);
		Assert.False(Shown("SpaceScene1"));
		Assert.True(Shown("Zone1(Clone)") && Shown("Collectables"));
		Assert.Same(levels.spaceLevels[1].starMaterial, left.material);
		Assert.Same(levels.spaceLevels[1].starMaterial, right.material);
		Run(0.3f);
		Assert.False(Shown("Collectables") || Shown("JumpGate") || Shown("Asteroids(Clone)"));
		Run(0.3f);
		Assert.True(Shown("Asteroids(Clone)"));

		manager.StateTransition(State.INTROHOME);
		// By 1.3 s into INTROHOME, zone 2 has replaced zone 1 and the ship sits at the gate spawn,
		// z 300. By 1.9 s the asteroids are gone and the station clone stands at z 400 with its
		// collider enabled and its inactive model now shown.
		Run(1.3f);
		Assert.True(Shown("Zone2(Clone)") && Shown("Asteroids(Clone)"));
		Assert.False(Shown("Zone1(Clone)"));
		Assert.Equal(300f, Z(ship));
		Run(0.6f);
		Assert.False(Shown("Asteroids(Clone)"));
		Assert.True(levels.spaceStation.GetComponent<Collider>().enabled);
		Assert.True(Shown("Station(Clone)") && Shown("StationModel"));
		Assert.Equal(400f, Z(levels.spaceStation.transform));
	}

	[Fact]
	public void EnemyContactExplodesAndRespawnsTheShip() {
		Fly fly = Ship(0f);
		fly.gameObject.AddComponent<Collider>();
		fly.gameObject.AddComponent<Collector>();
		// The obstacle is a bare Collider tagged Enemy at z 30, with no Asteroid script.
		Add<Collider>("Asteroid", 30f, "Enemy");
		FXmanager fx = Add<FXmanager>("FX");
		fx.explosionFX = new ParticleSystem[3];
		for (int i = 0; i < 3; i++) {
			fx.explosionFX[i] = Add<ParticleSystem>("Explosion" + i, -500f);
			fx.explosionFX[i].gameObject.AddComponent<AudioSource>();
		}
		Add<SpaceLevels>("SpaceLevels").playerSpawn = Point("PlayerSpawn", -100f);
		Animator fader = Fader();
		// At about 50 units a second the ship reaches the obstacle between 0.5 and 0.7 s. There
		// pool entry 2 explodes at z 29 to 30.
		Run(0.5f);
		Assert.False(fx.explosionFX[2].isPlaying);
		Run(0.2f);
		Assert.True(fx.explosionFX[2].isPlaying);
		Assert.InRange(Z(fx.explosionFX[2]), 29f, 30f);
		// The fade starts between 1.5 and 1.7 s. The ship keeps flying and is past z 150 at 3.5 s,
		// then is back near the -100 spawn by 3.7 s.
		Run(0.8f);
		Assert.False(White(fader));
		Run(0.2f);
		Assert.True(White(fader));
		Run(1.8f);
		Assert.True(Z(fly) > 150f);
		Run(0.2f);
		Assert.True(Z(fly) < 0f);
	}
}
