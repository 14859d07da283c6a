/*
 * Drives the cannon reticle UI from cannon and dialog events. Activating the cannons shows the
 * target object; deactivating them hides it along with the cooldown text. Lock-on changes set the
 * isLockOn bool on the target's Animator. A cooldown event with true runs a countdown that reveals
 * the text after five seconds and counts it down once per second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TargetReticle : MonoBehaviour {
	//-----------------------------------------------------------------------
	// animatior string
	private const string animBool = "isLockOn";
	
	// components
	public GameObject targetObject;
	public Text coolDown;
	// private
	private Animator _animator;
	
	//-----------------------------------------------------------------------
	// Main Section
	void Start () {
		// Cached once from the target object; everything starts hidden until the cannons are
		// activated.
		_animator = targetObject.GetComponent<Animator>();
		TurnOff();
	}
	
	//-----------------------------------------------------------------------
	// Target Reticle Sequence
	private IEnumerator CoolDownSequence() {
		// Timeline from the event: the text appears at 5 s showing 5, counts down to 1 at 9 s, and
		// is blanked at 10 s while its object stays active.
		yield return new WaitForSeconds(5.0f);
		coolDown.gameObject.SetActive(true);
		coolDown.text = "Charging...\n5";
		yield return new WaitForSeconds(1.0f);
		coolDown.text = "Charging...\n4";
		yield return new WaitForSeconds(1.0f);
		coolDown.text = "Charging...\n3";
		yield return new WaitForSeconds(1.0f);
		coolDown.text = "Charging...\n2";
		yield return new WaitForSeconds(1.0f);
		coolDown.text = "Charging...\n1";
		yield return new WaitForSeconds(1.0f);
		coolDown.text = string.Empty;
	}
	
	private void TurnOn() {
		targetObject.SetActive(true);
	}
	
	private void TurnOff() {
		targetObject.SetActive(false);
		coolDown.gameObject.SetActive(false);
	}
	
	private void LockOn() {
		_animator.SetBool(animBool, true);
	}
	
	private void NoLock() {
		_animator.SetBool(animBool, false);
	}
	
	//-----------------------------------------------------------------------
	// Event Handling Section
	//-----------------------------------------------------------------------
	private void HandleActivateCannonsEvent() {
		TurnOn();
	}
	
	private void HandleDeactiveCannonsEvent() {
		TurnOff();
	}
	
	private void HandleTargetLockEvent(bool isLocked) {
		if (isLocked) {
			LockOn();
		}
		else {
			NoLock();
		}
	}
	
	private void HandleCoolDownEvent(bool isCoolDown) {
		// Only true starts a countdown; each true event starts its own, and a false value changes
		// nothing.
		if (isCoolDown) {
			StartCoroutine(CoolDownSequence());
		}
	}
	
	void OnEnable() {
		Dialog.ActivateCannonsEvent += HandleActivateCannonsEvent;
		Dialog.DeactiveCannonsEvent += HandleDeactiveCannonsEvent;
		PlasmaCannon.CoolDownEvent += HandleCoolDownEvent;
		PlasmaCannon.TargetLockEvent += HandleTargetLockEvent;
	}

	void OnDisable() {
		Dialog.ActivateCannonsEvent -= HandleActivateCannonsEvent;
		Dialog.DeactiveCannonsEvent -= HandleDeactiveCannonsEvent;
		PlasmaCannon.CoolDownEvent -= HandleCoolDownEvent;
		PlasmaCannon.TargetLockEvent -= HandleTargetLockEvent;
	}
}
