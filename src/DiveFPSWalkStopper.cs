using UnityEngine;

public class DiveFPSWalkStopper : MonoBehaviour {

	// first-person walking controller, set in the scene
	public Behaviour walkController;

	public void Stop() {
		walkController.enabled = false;
	}

	public void Walk() {
		walkController.enabled = true;
	}
}
