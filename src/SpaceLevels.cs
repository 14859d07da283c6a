/*
 * Swaps the space backdrop between zones and delays the player's return to spawn. On a state
 * change to STARTASTEROIDS or INTROHOME, a coroutine waits for the warp and then replaces the
 * level prefab and both cameras' skybox material through LoadSpaceScene. It then destroys the
 * previous zone's objects and instantiates the next ones. _currentLevel holds the one live level,
 * so each swap destroys it first. Death or straying too far starts a timed coroutine that raises
 * WarpToSpawnEvent with the player spawn position.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SpaceLevel {
	public GameObject levelPrefab;
	public Material starMaterial;
}

public class SpaceLevels : MonoBehaviour {
	public static event System.Action<Vector3> WarpToSpawnEvent;		// for happy warping after death
	
	public SpaceLevel[] spaceLevels;
	public Transform cameraLeft;
	public Transform cameraRight;
	public GameObject collectables;
	public GameObject jumpGate;
	public GameObject spaceStation;
	public GameObject asteroids;
	public GameObject collectablesPrefab;
	public GameObject jumpGatePrefab;
	public GameObject spaceStationPrefab;
	public GameObject asteroidsPrefab;
	public Transform spaceStationSpawn;
	public Transform jumpGateSpawn;
	public Transform collectablesSpawn;
	public Transform playerSpawn;
	// private
	private GameObject _currentLevel;

	void Start() {
		_currentLevel = GameObject.Find("SpaceScene1");		// "first" zone - intro cutscene to zone1
	}
	
	//-----------------------------------------------------------------------
	// Level Load
	private IEnumerator LoadAsteroidsDelay() {
		// Sequence takes 1.75 seconds: the scene swaps at 1.25, collectables and jump gate are
		// removed at 1.5, and asteroids are added at 1.75.
		yield return new WaitForSeconds(1.25f);		// wait for warpspeed
		LoadSpaceScene(1);		// zone2
		yield return new WaitForSeconds(0.25f);		// wait for material change
		Destroy(collectables);
		Destroy(jumpGate);
		yield return new WaitForSeconds(0.25f);		// wait for destroy
		asteroids = Instantiate(asteroidsPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		System.GC.Collect();	// Release unused assets between levels
	}
	
	private IEnumerator LoadHomeDelay() {
		yield return new WaitForSeconds(1.25f);		// wait for warpspeed
		LoadSpaceScene(2);		// home space - "bazaar"
		GameObject ship = GameObject.FindGameObjectWithTag("Player");
		// The Player-tagged ship is moved right after the scene swap, before the old asteroids are
		// destroyed.
		ship.transform.position = jumpGateSpawn.position;		// ship spawn to space
		yield return new WaitForSeconds(0.25f);		// wait for material change
		Destroy(asteroids);
		yield return new WaitForSeconds(0.25f);		// wait for destroy
		spaceStation = Instantiate(spaceStationPrefab, spaceStationSpawn.position, spaceStationSpawn.rotation) as GameObject;
		System.GC.Collect();	// Release unused assets between levels
	}
	
	//-----------------------------------------------------------------------
	// Event Handling
	private void HandleStateChangeEvent(State to_state) {
		if (to_state == State.STARTASTEROIDS) {
			StartCoroutine(LoadAsteroidsDelay());
		}
		else if (to_state == State.INTROHOME) {
			StartCoroutine(LoadHomeDelay());
		}
	}
	
	private IEnumerator OnWarpToSpawn(float timer) {
		yield return new WaitForSeconds(timer);
		if (WarpToSpawnEvent != null) {
			WarpToSpawnEvent(playerSpawn.position);
		}
	}
	
	// helpers
	private void LoadSpaceScene(int idx) {
		Destroy(_currentLevel);
		// Requires spaceLevels to hold an entry at idx; the home load uses index 2, so at least
		// three entries.
		_currentLevel = Instantiate(spaceLevels[idx].levelPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		cameraLeft.GetComponent<Skybox>().material = spaceLevels[idx].starMaterial;
		cameraRight.GetComponent<Skybox>().material = spaceLevels[idx].starMaterial;	
	}
	
	private void HandleGoneTooFarEvent() {
		// Seven seconds here against three after a kill; both end by broadcasting playerSpawn's
		// position at that moment.
		StartCoroutine(OnWarpToSpawn(7.0f));	// wait for vehicle talk
	}
	
	private void HandleKilledEvent(Vector3 pos) {
		StartCoroutine(OnWarpToSpawn(3.0f));	// wait for kill sequence & explosion
	}
	
	void OnEnable() {
		GameManager.StateChangeEvent += HandleStateChangeEvent;
		Fly.GoneTooFarEvent += HandleGoneTooFarEvent;
		Collector.KilledEvent += HandleKilledEvent;
	}

	void OnDisable() {
		GameManager.StateChangeEvent -= HandleStateChangeEvent;
		Fly.GoneTooFarEvent -= HandleGoneTooFarEvent;
		Collector.KilledEvent -= HandleKilledEvent;
	}
}
