/*
 * Every frame eases this object's rotation toward facing target, using rotateSpeed times the frame
 * time as the Slerp fraction.
 */
using UnityEngine;

public class RotationLookAt : MonoBehaviour {

	public Transform target;
	public Transform diveCamera;

	private Vector3 _direction;
	private Quaternion _lookRotation;
	private Transform _myTransform;

	public float rotateSpeed = 20f;

	void Start () {
		_myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		_direction = target.position - _myTransform.position;
		_lookRotation = Quaternion.LookRotation(_direction);
		// At 20 and 60 fps the fraction is about 0.33, so each frame closes a third of the
		// remaining angle.
		_myTransform.rotation = Quaternion.Slerp(_myTransform.rotation, _lookRotation, rotateSpeed*Time.deltaTime);
	}
}
