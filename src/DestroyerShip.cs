using UnityEngine;

public class DestroyerShip : MonoBehaviour {

	public static event System.Action TimeToDockEvent;

	// call from animation event
	public void OnTimeToDock() {
		// With no listener the animation event is simply dropped.
		if (TimeToDockEvent != null) {
			TimeToDockEvent();
		}
	}
}
