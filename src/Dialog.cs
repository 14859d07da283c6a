using UnityEngine;

public class Dialog : MonoBehaviour {

	public static event System.Action ActivateCannonsEvent;
	public static event System.Action DeactiveCannonsEvent;

	// call from animation event
	public void OnActivateCannons() {
		if (ActivateCannonsEvent != null) {
			ActivateCannonsEvent();
		}
	}

	// call from animation event
	public void OnDeactiveCannons() {
		if (DeactiveCannonsEvent != null) {
			DeactiveCannonsEvent();
		}
	}
}
