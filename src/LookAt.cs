/*
 * Once StartLooking is called, turns this object each late update toward target. The damping
 * factor is picked at random between dampMin and dampMax in Start, so several copies turn at
 * different rates.
 */
using UnityEngine;

public class LookAt : MonoBehaviour {
	public Transform target;

	public float dampMin = 0.25f;
	public float dampMax = 2f;

	private float _damping;
	private bool _isSmooth ;
	private Transform _myTransform;
	private Quaternion _rotation;

	void Awake () {
		_myTransform = transform;
	}
	
	// Use this for initialization
	void Start () {
		_damping = UnityEngine.Random.Range(dampMin, dampMax);
	}

	public void StartLooking() {
		_isSmooth = true;
	}

	// Update is called once per frame
	void LateUpdate () {
		if (target == null) return;
		if (!_isSmooth) return;

		_rotation = Quaternion.LookRotation(target.position - _myTransform.position);
		_myTransform.rotation = Quaternion.Slerp(_myTransform.rotation, _rotation, Time.deltaTime * _damping);
	}

}
