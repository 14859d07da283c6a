/*
 * Reactivates pooled enemy ships at random spots near this object while spawning is enabled, and
 * answers target requests with a live ship. Spawning turns on when the game state becomes
 * EP2_SHOOTOUT and off when the battleship event fires. Update counts a timer down and tries one
 * spawn each time it expires. No ships are created here: a spawn reuses the first ship in
 * enemyShips that is not alive, and the number alive is capped by maxAliveShips. Listeners of
 * RequestShipCallback receive the first alive ship, or null when none is.
 */
using UnityEngine;

public class ShipSpawner : MonoBehaviour {

	//-------------------------------------------------------------------------------------------
	// Event Section
	//-------------------------------------------------------------------------------------------
	public delegate void CallbackEventHandler(Transform transform);		// for plasma cannon callback
	public static event CallbackEventHandler RequestShipCallback;

	//-------------------------------------------------------------------------------------------
	// Var Section
	//-------------------------------------------------------------------------------------------
	public EnemyShipController[] enemyShips;
	/// <summary>
	/// Delay before the first spawn attempt; after each attempt it is reset to a random 3 to 6
	/// seconds.
	/// </summary>
	public float spawnTimer = 2.0f;
	public int maxAliveShips = 3;
	private bool canSpawn;
	private int _activeShips;
	
	//-------------------------------------------------------------------------------------------
	// Main Section
	//-------------------------------------------------------------------------------------------
	void Update () {
		if (canSpawn == false) {
			return;
		}
		spawnTimer -= Time.deltaTime;
		if (spawnTimer > 0) {
			return;
		}
		// The timer resets even when the spawn is skipped at the cap, so the next try waits
		// another full interval.
		SpawnEnemyShip();
		spawnTimer = Random.Range(3.0f, 6.0f);
	}
	
	//-------------------------------------------------------------------------------------------
	// Ship Sequence
	//-------------------------------------------------------------------------------------------
	private Transform GetAliveShip() {
		foreach (EnemyShipController ship in enemyShips) {
			if (ship.IsAlive()) {
				return ship.transform;
			}
		}
		return null;
	}
	
	private void HandleRequestEnemyEvent() {
		Transform aliveShip = GetAliveShip();
		// if enemies are alive - cast back to listeners if not valid ship - plasma cannon interprets target null
		if (RequestShipCallback != null) { 
			RequestShipCallback(aliveShip);		// only for plasma cannon
		}
	}
	
	/// <summary>
	/// An empty array counts as all dead.
	/// </summary>
	public bool IsAllEnemyDead() {
		foreach (EnemyShipController ship in enemyShips) {
			if (ship.IsAlive()) {
				return false;
			}
		}
		return true;
	}
	
	private void SpawnEnemyShip() {
		// check for max alive enemies in play
		_activeShips = 0;
		foreach (EnemyShipController ship in enemyShips) {
			if (ship.IsAlive()) {
				_activeShips++;
			}
		}
		if (_activeShips >= maxAliveShips) {
			return;
		}
		// get the ship
		foreach (EnemyShipController ship in enemyShips) {
			if (ship.IsAlive() == false) {
				// Example: with this object at x 10, y 0, the ship lands at x between -40 and 60
				// and y between -15 and 40, at this object's z.
				float randX = Random.Range(transform.position.x - 50.0f, transform.position.x + 50.0f);
				float randY = Random.Range(transform.position.y - 15.0f, transform.position.y + 40.0f);
				ship.transform.position = new Vector3(randX, randY, transform.position.z);
				ship.PrepAlive();
				return;		// only grab one ship
			}
		}
	}
	
	//-------------------------------------------------------------------------------------------
	// Event Handling Section
	//-------------------------------------------------------------------------------------------
	private void HandleStateChangeEvent(State to_state) {
		if (to_state == State.EP2_SHOOTOUT) {
			canSpawn = true;
		}
	}
	
	private void HandleBattleshipEvent(Vector3 pos, Quaternion rot) {
		canSpawn = false;
	}
	
	//-------------------------------------------------------------------------------------------
	// Callbacks to event root funcs
	//-------------------------------------------------------------------------------------------
	void OnEnable() {
		GameManager.StateChangeEvent += HandleStateChangeEvent;
		EscapePod.BattleshipEvent += HandleBattleshipEvent;
		BattleShipCannon.RequestEnemyEvent += HandleRequestEnemyEvent;
	}
	
	// if listenee ends, de-register them from the event
	void OnDisable() {
		GameManager.StateChangeEvent -= HandleStateChangeEvent;
		EscapePod.BattleshipEvent -= HandleBattleshipEvent;
		BattleShipCannon.RequestEnemyEvent -= HandleRequestEnemyEvent;
	}
}
