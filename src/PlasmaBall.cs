/*
 * Pooled projectile with three states. DORMANT stops its particles and disables its collider,
 * ALIVE enables the collider and moves it forward at speed until aliveTime runs out, and PREPPING
 * only plays its particles. Fire places it at a cannon's transform and makes it ALIVE. Touching an
 * Enemy-tagged collider returns it to DORMANT and plays hitFx and audio at the hit point.
 */
using UnityEngine;

public class PlasmaBall : MonoBehaviour {

	public ParticleSystem hitFx;

	private ParticleSystem _particleSys;

	private Transform _transform;
	public float speed = 100f;
	public float aliveTime = 4f;
	private float _aliveTime;

	public enum State {
		DORMANT,
		PREPPING,
		ALIVE
	}
	private State _state;

	void Awake() {
		_particleSys = GetComponent<ParticleSystem>();
		_transform = transform;
		_aliveTime = aliveTime;
	}

	void Start () {
		ChangeState(State.DORMANT);

		_transform = transform;
		_aliveTime = aliveTime;
	}

	void Update () {
		if (_state != State.ALIVE) return;
		
		_transform.Translate(Vector3.forward * Time.deltaTime * speed);


		_aliveTime -= Time.deltaTime;

		if (_aliveTime < 0f) {
			ChangeState(State.DORMANT);
		}
	}

	void DoAlive() {
		collider.enabled = true;
	}

	void DoPrepping() {
		_particleSys.Play();
	}

	void DoDormant() {
		_particleSys.Stop();
		collider.enabled = false;
	}

	void ChangeState(State to_state) {
		_state = to_state;

		switch(_state) {
			case State.ALIVE:
				DoAlive();
				break;
			case State.PREPPING:
				DoPrepping();
				break;
			case State.DORMANT:
				DoDormant();
				break;
		}
	}

	public void Fire(Transform cannon) {
		_transform.position = cannon.position;
		_transform.rotation = cannon.rotation;
		ChangeState(State.ALIVE);
		// Reset on each Fire so a reused ball gets a full lifetime; 4 seconds at speed 100 covers
		// 400 units.
		_aliveTime = aliveTime;
		_particleSys.Play();
	}

	void Sleep() {
		ChangeState(State.DORMANT);
	}

	void OnPlasmaHit() {
		Sleep();
		hitFx.transform.position = _transform.position;
		hitFx.transform.rotation = Random.rotation;
		hitFx.Play();
		audio.Play();
	}

	void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Enemy")) {
			OnPlasmaHit();
		}
	}


}
