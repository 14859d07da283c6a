using UnityEngine;

/// <summary>
/// Asks for an enemy every fireTimer seconds and fires its bullets in turn at the ship it is given.
/// </summary>
public class BattleShipCannon : MonoBehaviour {

	//-------------------------------------------------------------------
	// Event Section
	//-------------------------------------------------------------------
	public static event System.Action RequestEnemyEvent;

	//-------------------------------------------------------------------
	// Var Section
	//-------------------------------------------------------------------
	public PlasmaBall[] bullets;
	public float fireTimer = 2.0f;
	// private
	private float _fireTimer;
	private int _bulletIdx;

	//-------------------------------------------------------------------
	// Main Section
	//-------------------------------------------------------------------
	void Start () {
		_fireTimer = fireTimer;
	}

	void Update () {
		_fireTimer -= Time.deltaTime;
		if (_fireTimer > 0) {
			return;
		}
		_fireTimer = fireTimer;
		OnRequestEnemy();
	}

	private void OnRequestEnemy() {
		if (RequestEnemyEvent != null) {
			RequestEnemyEvent();
		}
	}

	//-------------------------------------------------------------------
	// Event Handling Section
	//-------------------------------------------------------------------
	private void HandleRequestShipCallback(Transform ship) {
		// no enemy alive: hold fire
		if (ship == null) {
			return;
		}
		transform.LookAt(ship);
		bullets[_bulletIdx].Fire(transform);
		_bulletIdx = (_bulletIdx + 1) % bullets.Length;
	}

	void OnEnable() {
		ShipSpawner.RequestShipCallback += HandleRequestShipCallback;
	}

	void OnDisable() {
		ShipSpawner.RequestShipCallback -= HandleRequestShipCallback;
	}
}
