/*
 * Moves this object forward at speed each frame. About once per second it checks whether its
 * squared distance from the world origin exceeds maxDistance, and if so it raises GoneTooFarEvent
 * once. A WarpToSpawnEvent moves it back and re-arms the check. Game state changes stop, restart
 * or mute the engine.
 */
using UnityEngine;

public class Fly : MonoBehaviour {

	public float speed = 50f;
	/// <summary>
	/// Compared against sqrMagnitude, so this is a squared distance; 1.5e7 corresponds to about
	/// 3873 units from the origin.
	/// </summary>
	public float maxDistance = 1.5e7f;

	private float _currDistance;
	private Transform _myTransform;
	public AudioSource engineSound;

	public static event System.Action GoneTooFarEvent;

	/// <summary>
	/// Throttles CheckGoneTooFar to roughly once per second instead of every frame.
	/// </summary>
	private float timer = 1f;

	private bool _isWarpBackSequence;

	// Use this for initialization
	void Start () {
		_myTransform = transform;
		_isWarpBackSequence = false;
	}
	
	void Update () {
		_myTransform.Translate(Vector3.forward * Time.deltaTime * speed);

		timer -= Time.deltaTime;
		if (timer < 0) {
			CheckGoneTooFar();
			timer = 1f;
		}
	}

	void OnHasGoneTooFar() {
		if (GoneTooFarEvent != null) {
			GoneTooFarEvent();
		}

		// Blocks further events until HandleWarpToSpawnEvent clears the flag after repositioning.
		_isWarpBackSequence = true;
	}


	void CheckGoneTooFar() {
		if (_isWarpBackSequence) return;

		if (_myTransform.position.sqrMagnitude > maxDistance) {
			OnHasGoneTooFar();
		}
	}


	void HandleStateChangeEvent(State to_state) {
		if (to_state == State.WARPGATE) {
			speed = 0f;
		} else if (to_state == State.STARTASTEROIDS){
			engineSound.mute = true;
		} else if (to_state == State.INTROASTEROIDSDONE){
			engineSound.mute = false;
			speed = 50f;
		} else if (to_state == State.WARPHOME){
			speed = 0f;
		} else if (to_state == State.INTROHOME) {
			engineSound.mute = true;
		} else if (to_state == State.INTROHOMEDONE) {
			engineSound.mute = false;
			speed = 50f;
		} else if (to_state == State.ARRIVEDSTATION) {
			engineSound.mute = true;
			speed = 0f;
		}
	}

	void HandleWarpToSpawnEvent(Vector3 spawn_pos) {
		_myTransform.position = spawn_pos;
		_isWarpBackSequence = false;
	}

	void OnEnable() {
		GameManager.StateChangeEvent += HandleStateChangeEvent;
		SpaceLevels.WarpToSpawnEvent += HandleWarpToSpawnEvent;
	}

	void OnDisable() {
		GameManager.StateChangeEvent -= HandleStateChangeEvent;
		SpaceLevels.WarpToSpawnEvent -= HandleWarpToSpawnEvent;
	}
}
