using UnityEngine;

public class Asteroid : MonoBehaviour {

	public static event System.Action<Vector3> AsteroidDestroyEvent;

	private void OnAsteroidDestroy() {
		if (AsteroidDestroyEvent != null) {
			AsteroidDestroyEvent(transform.position);
		}
	}

	private void OnTriggerEnter(Collider other) {
		// Only a PlasmaBall hit counts; the asteroid is then deactivated, not destroyed.
		if (other.GetComponent<PlasmaBall>() != null) {
			OnAsteroidDestroy();
			gameObject.SetActive(false);
		}
	}
}
