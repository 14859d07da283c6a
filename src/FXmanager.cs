/*
 * Plays pooled explosion particle effects at the positions reported by asteroid-destroy and
 * collector-killed events. It cycles through explosionFX from the last entry downward, so
 * successive explosions reuse different systems. Named animation triggers switch on a fixed slot
 * by index instead, and entering INTROHOME deactivates every child object. Handlers subscribe in
 * OnEnable and unsubscribe in OnDisable.
 */
using UnityEngine;

public class FXmanager : MonoBehaviour {

	public ParticleSystem[] explosionFX;

	private int explosionCtr ;
	private int popCtr;

	void Start () {
		// Cycling begins at the last slot, so with four effects the play order is 3, 2, 1, 0, 3,
		// and so on.
		explosionCtr = explosionFX.Length - 1;
	}

	/// <summary>
	/// Returns the next counter rather than storing it, so each caller keeps its own cursor; a
	/// counter of 0 wraps to ps.Length - 1.
	/// </summary>
	int PlayFX(Vector3 pos, ParticleSystem[] ps, int ctr) {
		ps[ctr].gameObject.SetActive(true);

		ps[ctr].transform.position = pos;
		ps[ctr].transform.rotation = Random.rotation;
		ps[ctr].Play();
		ps[ctr].audio.Play();

		ctr--;
		ctr = ctr < 0 ? ps.Length - 1: ctr;
		return ctr;
	}

	void PlayExplosionFx(Vector3 pos) {
		explosionCtr = PlayFX(pos, explosionFX, explosionCtr);
	}

	void HandleAsteroidDestroyEvent(Vector3 pos) {
		PlayExplosionFx(pos);
	}

	void HandleStateChangeEvent(State to_state) {
		if (to_state == State.INTROHOME) {
			foreach (Transform t in transform) {
				t.gameObject.SetActive(false);
			}
		}
	}

	//call from EventTrigger animation
	void PlayExplosionExplicit(int index) {
		explosionFX[index].gameObject.SetActive(true);
	}


	void HandleKilledEvent(Vector3 pos) {
		PlayExplosionFx(pos);
	}

	void HandleEventTriggerEvent(string event_name) {
		if (event_name.Equals("ep2_explosion1")) {
			PlayExplosionExplicit(0);
		} else if (event_name.Equals("ep2_explosion2")) {
			PlayExplosionExplicit(1);
		} else if (event_name.Equals("ep2_explosion3")) {
			PlayExplosionExplicit(2);
		}
	}


	void OnEnable() {
		Collector.KilledEvent += HandleKilledEvent;
		Asteroid.AsteroidDestroyEvent += HandleAsteroidDestroyEvent;
		GameManager.StateChangeEvent += HandleStateChangeEvent;
		EventTrigger.EventTriggerEvent += HandleEventTriggerEvent;
	}

	void OnDisable() {
		Collector.KilledEvent -= HandleKilledEvent;
		Asteroid.AsteroidDestroyEvent -= HandleAsteroidDestroyEvent;
		GameManager.StateChangeEvent -= HandleStateChangeEvent;
		EventTrigger.EventTriggerEvent -= HandleEventTriggerEvent;
	}
}
