/*
 * Turns this object every frame so its forward axis points at lookTarget.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour {

	private Transform _myTransform;
	public Transform lookTarget;

	void Start () {
		_myTransform = transform;
	}
	
	void Update () {
		_myTransform.LookAt(lookTarget);
	}
}
