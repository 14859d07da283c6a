/*
 * On entering HANGER, waits one second, plays its audio and launches this object forward at
 * startSpeed. The speed drops by 5 units per second until it reaches zero, and then the object
 * requests HANGERDONE, which GameManager uses to load scene 4.
 */
using UnityEngine;
using System.Collections;

public class LandingSequence : MonoBehaviour {

	private Transform _myTransform;
	private float _speed;
	private bool _canFly;

	public float startSpeed = 55f;

	void Start () {
		_myTransform = transform;
		_canFly = false;
		_speed = 0;
	}

	void Update () {
		if (!_canFly) return;
		_myTransform.Translate(Vector3.forward * Time.deltaTime * _speed);
		// With startSpeed 55 the flight lasts about 11 seconds.
		_speed -= Time.deltaTime*5f;
		if (_speed <= 0f) {
			_canFly = false;
			_speed = 0;
			GameManager.instance.StateTransition(State.HANGERDONE);
		}
	}

	void HandleStateChangeEvent(State to_state) {
		if (to_state == State.HANGER) {
			StartCoroutine(WaitASec());
		}
	}

	IEnumerator WaitASec() {
		yield return new WaitForSeconds(1f);
		_canFly = true;
		_speed = startSpeed;
		audio.Play();
	}

	void OnEnable() {
		GameManager.StateChangeEvent += HandleStateChangeEvent;
	}

	void OnDisable() {
		GameManager.StateChangeEvent -= HandleStateChangeEvent;
	}
}
