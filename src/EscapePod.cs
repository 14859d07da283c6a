using UnityEngine;

public class EscapePod : MonoBehaviour {

	public static event System.Action<Vector3, Quaternion> BattleshipEvent;

	// call from animation event
	public void OnBattleship() {
		if (BattleshipEvent != null) {
			// Sends the pod's pose as it is when the animation event fires.
			BattleshipEvent(transform.position, transform.rotation);
		}
	}
}
