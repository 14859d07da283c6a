using UnityEngine;

public class Collector : MonoBehaviour {

	//-------------------------------------------------------------------
	// Event Section
	//-------------------------------------------------------------------
	public static event System.Action CollectEvent;
	public static event System.Action<Vector3> KilledEvent;

	private void OnCollect() {
		if (CollectEvent != null) {
			CollectEvent();
		}
	}

	private void OnKilled(Vector3 pos) {
		if (KilledEvent != null) {
			KilledEvent(pos);
		}
	}

	//-------------------------------------------------------------------
	// Contact Section
	//-------------------------------------------------------------------
	private void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Collectable")) {
			// The collectable is hidden, not destroyed, before listeners hear of it.
			other.gameObject.SetActive(false);
			OnCollect();
		}
		else if (other.CompareTag("Enemy")) {
			// Touching an enemy only reports this object's position; nothing is hidden here.
			OnKilled(transform.position);
		}
	}
}
