using UnityEngine;

public class Target : MonoBehaviour {
	// private
	private Transform _myTransform;
	private Transform _parent;
	private Vector3 _desiredPos;
	private float _desiredY;
	private Vector3 _velocity = Vector3.zero;		// for SmoothDamp
	// public
	public Transform followPoint;
	public float yMin = 1.4f;		// fixes jitters
	public float yMax = 20.0f;		// for parent to never go above this point after jump for {Y} - unity movement flaw for Y
	
	void Start () {
		_myTransform = transform;		// save to avoid calls to <Transform>()
		// A parent is required, because its height bounds the clamp every frame.
		_parent = _myTransform.parent;
	}
	
	//-----------------------------------------------------------------------
	// BODY - is behind/above player and jumps up and off ground when player does
	// TARGET/RETICLE - needs to follow the players body and move in a variable motion of {X,Y}
	void Update () {
		_desiredPos = followPoint.position;		// Location of the dummy point - should be attached to enemy GO
		// Left/Right should be free, but not far beyond the vehicle body
		// Fly controller does stabilization, not this {Y} or {X}
		// {Y} checks if the {Y} is above min depending on current state of ship, if is below, return min value
		_desiredY = Mathf.Clamp(_desiredPos.y, _parent.position.y + yMin, _parent.position.y + yMax);	// 1.4 for parent to never go below 0 - fixes jitter
		// Animated update to surpress motion
		_myTransform.position = Vector3.SmoothDamp(_myTransform.position, new Vector3(_desiredPos.x, _desiredY, _myTransform.position.z), ref _velocity, 0.10f);
	}
}
