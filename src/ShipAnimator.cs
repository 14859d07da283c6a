/*
 * Fires one of four Animator triggers on request, so other scripts can play ship roll and dart
 * animations without knowing the trigger names.
 */
using UnityEngine;

public class ShipAnimator : MonoBehaviour {
	// animator string triggers
	private const string ROLL_RIGHT = "roll_right";
	private const string ROLL_LEFT = "roll_left";
	private const string DART_UPWARD = "dart_upward";
	private const string DART_DOWNWARD = "dart_downward";
	// animator component
	public Animator anim;
	
	void Start () {
		// Falls back to this object's Animator only when none was assigned.
		if(anim == null) {
			anim = GetComponent<Animator>();
		}
	}

	public void RollRight() {
		anim.SetTrigger(ROLL_RIGHT);
	}

	public void RollLeft() {
		anim.SetTrigger(ROLL_LEFT);
	}

	public void DartUpward() {
		anim.SetTrigger(DART_UPWARD);
	}

	public void DartDownward() {
		anim.SetTrigger(DART_DOWNWARD);
	}
}
