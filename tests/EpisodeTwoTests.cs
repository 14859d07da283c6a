/*
 * Covers episode two: the hangar landing after arrival, the tavern intro and the exit that leads
 * to the corridor, the enemy spawner and battleship cannon during the shootout, the fades of the
 * escape dialog, and the escape pod taking hits. Tests drive GameManager.StateTransition or
 * component methods, advance time, and check the state, the loaded level, fader flags and which
 * objects are shown. EngineHost.buildLevel is called with the level number on each load, and tests
 * use it to add the objects that level holds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EpisodeTwoTests : Scene {
	[Fact]
	public void HangarLandingFliesInAndEndsTheEpisode() {
		// The test starts in level 2 rather than the default level 1 set by Scene.
		EngineHost.Reset(2);
		GameManager manager = Manager();
		Animator fader = Fader();
		Animator hangarFader = null;
		LandingSequence lander = null;
		// Only level 3 gets a fader that is already white and a LandingSequence with sound, so the
		// test can see the load clear the white and start the landing.
		EngineHost.buildLevel = level => {
			if (level != 3) return;
			hangarFader = Fader();
			hangarFader.SetBool("isFadeWhite", true);
			lander = Add<LandingSequence>("Lander");
			lander.gameObject.AddComponent<AudioSource>();
		};
		EngineHost.Frame();
		manager.StateTransition(State.ARRIVEDSTATION);
		Assert.True(White(fader));
		// Arrival fades white at once. By 1.1 s the state is HANGER and the new level's fader has
		// cleared.
		Run(1.1f);
		Assert.Equal(State.HANGER, manager.currentState);
		Assert.False(White(hangarFader));
		// The landing sound starts between 1.9 and 2.1 s after arrival, with the lander already
		// past z 0.
		Run(0.8f);
		Assert.False(lander.audio.isPlaying);
		Run(0.2f);
		Assert.True(lander.audio.isPlaying && Z(lander) > 0f);
		// About 13.1 s after arrival the episode ends: the state is ENDSEQUENCE, level 4 is
		// loaded, and the lander is between z 297 and 308.
		Run(11f);
		Assert.Equal(State.ENDSEQUENCE, manager.currentState);
		Assert.Equal(4, Application.loadedLevel);
		Assert.InRange(Z(lander), 297f, 308f);
	}

	/// <summary>
	/// The theory runs twice, once with a walker named and tagged Player and once with one named
	/// wallcheck but untagged. Either way the walker must trigger the exit.
	/// </summary>
	[Theory]
	[InlineData("Player", "Player")]
	[InlineData("wallcheck", "Untagged")]
	public void TavernIntroThenTheExitLeadsToTheCorridor(string name, string tag) {
		GameManager manager = Manager();
		Animator fader = Fader();
		Animator chatting = Add<Animator>("Patron");
		TavernFPSsequence tavern = Add<TavernFPSsequence>("Tavern");
		// The tavern object is a child of the Patron animator, and that animator is expected to be
		// disabled once walking is handed back.
		tavern.transform.parent = chatting.transform;
		tavern.animator = Add<Animator>("Body");
		tavern.diveWalker = Add<DiveFPSWalkStopper>("Walker");
		Behaviour walking = tavern.diveWalker.walkController = tavern.diveWalker.gameObject.AddComponent<Behaviour>();
		LevelExit exit = Add<LevelExit>("LevelExit", 10f);
		exit.gameObject.AddComponent<Renderer>();
		Animator glow = exit.gameObject.AddComponent<Animator>();
		exit.gameObject.AddComponent<Collider>();
		Collider walker = Add<Collider>(name, 0f, tag);
		EngineHost.Frame();
		Assert.False(walking.enabled || exit.renderer.enabled);

		manager.StateTransition(State.EP2_BAR);
		// The walker stands on the exit throughout the bar state. Even so, the state stays EP2_BAR
		// until READY_TO_LEAVE, so the exit does nothing before it is lit.
		walker.transform.position = exit.transform.position;
		Run(1.1f);
		// At 1.1 s the body gets its stand trigger and the fader plays the tavern intro. Walking
		// control comes back only between 1.1 and 8.1 s.
		Assert.True(tavern.animator.GetBool("standTrigger") && fader.GetBool("tavernIntro"));
		Assert.False(walking.enabled);
		Run(7f);
		Assert.True(walking.enabled);
		Assert.False(chatting.enabled);
		Assert.Equal(State.EP2_BAR, manager.currentState);

		manager.StateTransition(State.EP2_BAR_READY_TO_LEAVE);
		Assert.True(exit.renderer.enabled && glow.GetBool("isGlowing"));
		// One frame after the exit lights, the walker already standing on it moves the game to
		// EP2_LOAD_CORRIDOOR. The fade is white, walking is off and the glow is off.
		EngineHost.Frame();
		Assert.Equal(State.EP2_LOAD_CORRIDOOR, manager.currentState);
		Assert.True(White(fader));
		Assert.False(walking.enabled || glow.GetBool("isGlowing"));
		// From here loads are counted. The walker steps off and back onto the exit, yet level 6
		// and EP2_CORRIDOR arrive 2.1 s after the first trigger, and only one load happens, so a
		// second pass over the exit does not load again.
		int loads = 0;
		EngineHost.buildLevel = level => loads++;
		walker.transform.position = Vector3.zero;
		Run(1f);
		walker.transform.position = exit.transform.position;
		Run(1.1f);
		Assert.Equal(State.EP2_CORRIDOOR, manager.currentState);
		Assert.Equal(6, Application.loadedLevel);
		Run(1f);
		Assert.Equal(1, loads);
	}

	/// <summary>
	/// The ships start inactive at z 20, with radius-5 colliders and the Enemy tag, so none is
	/// alive until the spawner activates one.
	/// </summary>
	private static ShipSpawner Spawner(int ships) {
		ShipSpawner spawner = Add<ShipSpawner>("Spawner", 20f);
		spawner.enemyShips = new EnemyShipController[ships];
		for (int i = 0; i < ships; i++) {
			spawner.enemyShips[i] = Add<EnemyShipController>("Enemy" + i, 20f, "Enemy");
			spawner.enemyShips[i].gameObject.AddComponent<Collider>().radius = 5f;
			spawner.enemyShips[i].gameObject.SetActive(false);
		}
		return spawner;
	}

	[Fact]
	public void SpawnedShipsAreShotDownByTheBattleship() {
		GameManager manager = Manager();
		EnemyShipController ship = Spawner(2).enemyShips[0];
		BattleShipCannon cannon = Add<BattleShipCannon>("BattleShip");
		cannon.fireTimer = 1f;
		cannon.bullets = new[] { Ball("B0", -100f), Ball("B1", -100f) };
		EngineHost.Frame();
		// Before the shootout nothing spawns, and the cannon has fired nothing after 3 s even
		// though its fireTimer is 1.
		Run(3f);
		Assert.Equal(-100f, Z(cannon.bullets[0]));

		manager.StateTransition(State.EP2_SHOOTOUT);
		// The first ship comes alive between 1.9 and 2.1 s into the shootout, at z 20 with x in
		// -50..50 and y in -15..40. By 3.9 s the battleship's first bullet has shot it down.
		Run(1.9f);
		Assert.False(ship.IsAlive());
		Run(0.2f);
		Assert.True(ship.IsAlive() && Shown("Enemy0"));
		Vector3 at = ship.transform.position;
		Assert.InRange(at.x, -50f, 50f);
		Assert.InRange(at.y, -15f, 40f);
		Assert.Equal(20f, at.z);
		Run(1.8f);
		Assert.False(ship.IsAlive() || Shown("Enemy0"));
		Assert.True(cannon.bullets[0].hitFx.isPlaying);
	}

	[Fact]
	public void SpawnerKeepsToItsCapAndStopsForTheBattleship() {
		GameManager manager = Manager();
		ShipSpawner spawner = Spawner(3);
		spawner.maxAliveShips = 2;
		EscapePod pod = Add<EscapePod>("Pod");
		PlasmaBall ball = Ball("Ball", -100f);
		EngineHost.Frame();
		manager.StateTransition(State.EP2_SHOOTOUT);
		// With three ships and a cap of two, 20 seconds of spawning leaves exactly two alive.
		Run(20f);
		Assert.Equal(2, spawner.enemyShips.Count(s => s.IsAlive()));

		// After OnBattleship, the one ball is fired in turn from each living ship's own position,
		// giving a hit in one frame. Ten more seconds without a respawn leave every ship dead.
		pod.OnBattleship();
		foreach (EnemyShipController ship in spawner.enemyShips.Where(s => s.IsAlive()).ToArray()) {
			ball.Fire(ship.transform);
			EngineHost.Frame();
		}
		Run(10f);
		Assert.True(spawner.IsAllEnemyDead());
	}

	[Fact]
	public void EscapeDialogStartsTheEngineAndFades() {
		Animator fader = Fader();
		DialogEP2 dialog = Add<DialogEP2>("Dialog");
		AudioSource engine = Add<AudioSource>("Engine");
		engine.gameObject.AddComponent<PlaySoundEvent>();
		DestroyerShip destroyer = Add<DestroyerShip>("Destroyer");
		EngineHost.Frame();
		dialog.OnPlayEngineStart();
		Assert.True(engine.isPlaying);
		// OnPrepShootout turns the fader white between 2.9 and 3.1 s and clears it again before
		// 3.35 s.
		dialog.OnPrepShootout();
		Run(2.9f);
		Assert.False(White(fader));
		Run(0.2f);
		Assert.True(White(fader));
		Run(0.25f);
		Assert.False(White(fader));
		// OnTimeToDock gives its own white fade between 3.4 and 3.6 s.
		destroyer.OnTimeToDock();
		Run(3.4f);
		Assert.False(White(fader));
		Run(0.2f);
		Assert.True(White(fader));
	}

	[Fact]
	public void EscapePodHitsShakeExplodeAndLightFires() {
		Transform player = Point("Player", -50f);
		player.gameObject.tag = "Player";
		ShipExterior pod = Add<ShipExterior>("Pod");
		pod.gameObject.AddComponent<Collider>();
		pod.gameObject.AddComponent<AudioSource>();
		pod.explosion = Add<ParticleSystem>("Explosion", -200f);
		pod.fires = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			pod.fires[i] = new GameObject("Fire" + i);
			pod.fires[i].SetActive(false);
		}
		Transform shot = Add<Collider>("Shot", 100f, "ProjectileEnemy").transform;
		int hits = 0;
		System.Action<int> record = n => hits = n;
		// EscapePodDamageEvent is static, so the handler is removed in finally. That keeps it from
		// running in later tests even when an assert fails.
		ShipExterior.EscapePodDamageEvent += record;
		try {
			EngineHost.Frame();
			for (int i = 1; i <= 17; i++) {
				// The shot touches the pod at x 0.3 for one frame and then leaves, so each pass
				// counts as one hit. The event reports the running count, and fires appear from
				// hits 8, 12 and 17.
				shot.position = new Vector3(0.3f, 0f, 0f);
				EngineHost.Frame();
				shot.position = new Vector3(0f, 0f, 100f);
				EngineHost.Frame();
				Assert.Equal(i, hits);
				Assert.Equal(i >= 8, Shown("Fire0"));
				Assert.Equal(i >= 12, Shown("Fire1"));
				Assert.Equal(i >= 17, Shown("Fire2"));
			}
		} finally {
			ShipExterior.EscapePodDamageEvent -= record;
		}
		// After the 17th hit the explosion plays where the shot touched, at x 0.3, with the audio
		// pitch somewhere in 0.8..1.2.
		Assert.True(pod.explosion.isPlaying && pod.audio.isPlaying);
		Assert.Equal(0.3f, pod.explosion.transform.position.x);
		Assert.InRange(pod.audio.pitch, 0.8f, 1.2f);
		// The hit shakes the player's view off straight ahead, and 0.2 s later it faces +z again,
		// so the shake puts the rotation back.
		Vector3 facing = player.rotation * Vector3.forward;
		Assert.True(facing.x != 0f || facing.y != 0f);
		Run(0.2f);
		facing = player.rotation * Vector3.forward;
		Assert.Equal(1f, facing.z);
	}
}
