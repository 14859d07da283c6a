using UnityEngine;

public class DialogEP2 : MonoBehaviour {

	public static event System.Action PlayEngineStartEvent;
	public static event System.Action PrepShootoutEvent;

	// call from animation event
	public void OnPlayEngineStart() {
		if (PlayEngineStartEvent != null) {
			PlayEngineStartEvent();
		}
	}

	// call from animation event
	public void OnPrepShootout() {
		if (PrepShootoutEvent != null) {
			PrepShootoutEvent();
		}
	}
}
