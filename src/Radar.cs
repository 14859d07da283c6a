/*
 * Shows and plays the radar particle system while the cannons are active. It is driven by the same
 * activate and deactivate cannon events that PlasmaCannon uses, and it starts hidden.
 */
using UnityEngine;

public class Radar : MonoBehaviour {

	public ParticleSystem radarSystem;

	void Start () {
		TurnOff();
	}

	void TurnOn() {
		radarSystem.gameObject.SetActive(true);
		radarSystem.Play();
	}

	void TurnOff() {
		radarSystem.Stop();
		radarSystem.gameObject.SetActive(false);
	}

	void HandleActivateCannonsEvent() {
		TurnOn();
	}
	
	void HandleDeactiveCannonsEvent() {
		TurnOff();
	}
	
	void OnEnable() {
		Dialog.ActivateCannonsEvent += HandleActivateCannonsEvent;
		Dialog.DeactiveCannonsEvent += HandleDeactiveCannonsEvent;
	}
	
	void OnDisable() {
		Dialog.ActivateCannonsEvent -= HandleActivateCannonsEvent;
		Dialog.DeactiveCannonsEvent -= HandleDeactiveCannonsEvent;
	}
}
