using UnityEngine;

/// <summary>
/// One ship of ShipSpawner's pool: it starts not alive, and a plasma ball kills it.
/// </summary>
public class EnemyShipController : MonoBehaviour {

	private bool _isAlive;

	public bool IsAlive() {
		return _isAlive;
	}

	public void PrepAlive() {
		_isAlive = true;
		gameObject.SetActive(true);
	}

	private void OnTriggerEnter(Collider other) {
		if (other.GetComponent<PlasmaBall>() != null) {
			_isAlive = false;
			gameObject.SetActive(false);
		}
	}
}
