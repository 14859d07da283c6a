/*
 * Holds the first-person walker still at start and during the corridor load. On entering the bar
 * state it plays a timed intro: the stand trigger fires after one second, then seven seconds later
 * walking starts and the parent-side Animator is disabled.
 */
using UnityEngine;
using System.Collections;

public class TavernFPSsequence : MonoBehaviour {
	// animator trigger
	private const string standTrigger = "standTrigger";
	public DiveFPSWalkStopper diveWalker;
	public Animator animator;
	
	void Start () {
		diveWalker.Stop();
	}
	
	//-----------------------------------------------------------------
	// Event Handling
	private void HandleStateChangeEvent(State to_state) {
		if (to_state == State.EP2_BAR) {
			StartCoroutine(PlayTavernIntroSequence());
		}
		else if (to_state == State.EP2_LOAD_CORRIDOOR) {
			diveWalker.Stop();
		}
	}
	
	// let conversation play out a bit
	private IEnumerator PlayTavernIntroSequence() {
		yield return new WaitForSeconds(1.0f);
		animator.SetTrigger(standTrigger);
		yield return new WaitForSeconds(7.0f);
		diveWalker.Walk();
		// GetComponentInParent checks this object first, then its parents, and disables the first
		// Animator found.
		GetComponentInParent<Animator>().enabled = false;	// turn parent {isChatting} Off
	}
	
	void OnEnable() {
		GameManager.StateChangeEvent += HandleStateChangeEvent;
	}

	void OnDisable() {
		GameManager.StateChangeEvent -= HandleStateChangeEvent;
	}
}
