using UnityEngine;

public class ShipExterior : MonoBehaviour {

	//-------------------------------------------------------------------
	// Event Section
	//-------------------------------------------------------------------
	public static event System.Action<int> EscapePodDamageEvent;	// animation damage visual only

	//-------------------------------------------------------------------
	// Var Section
	//-------------------------------------------------------------------
	public GameObject[] fires;
	public ParticleSystem explosion;
	// private
	private int _hitCtr;
	private GameObject _shake;
	
	
	// link to target & camera
	void Start () {
		_shake = GameObject.FindGameObjectWithTag("Player");
	}
	
	private void ShakeCamera() {
		float shakeAmt = Random.Range(0.5f, 1.5f);
		// Uses the same random strength, 0.5 to 1.5, on all three axes, over 0.15 seconds.
		iTween.ShakeRotation(_shake, Vector3.one * shakeAmt, 0.15f);
	}
	
	private void OnEscapePodDamage(int num_of_hits) {
		// Skipped when nobody is subscribed.
		if (EscapePodDamageEvent != null) {
			EscapePodDamageEvent(num_of_hits);	// visual only
		}
	}
	
	private void OnTriggerEnter(Collider other) {
		if (other.CompareTag("ProjectileEnemy")) {
			// visual only
			_hitCtr++;
			
			ShakeCamera();
			explosion.transform.position = other.transform.position;	// position of particle system @ center of collision
			explosion.Play();
			
			// A random pitch from 0.8 to 1.2 keeps repeated hits from sounding identical.
			audio.pitch = Random.Range(0.8f, 1.2f);
			audio.Play();
			// animation events manage by component itself
			OnEscapePodDamage(_hitCtr);
			
			// fires
			if (_hitCtr == 8) {
				// These are exact counts, so each fire lights once: hit 8 lights fires[0], hit 12
				// lights fires[1], hit 17 lights fires[2]. The array needs at least three entries.
				fires[0].SetActive(true);
			}
			else if (_hitCtr == 12) {
				fires[1].SetActive(true);
			}
			else if (_hitCtr == 17) {
				fires[2].SetActive(true);
			}
		}
	}
}
