/*
 * When the game enters WARPGATE, waits six seconds and then deactivates every object in parts.
 */
using UnityEngine;
using System.Collections;

public class JumpGate : MonoBehaviour {

	public GameObject[] parts;

	void ToggleParts(bool flag) {
		foreach (GameObject go in parts) {
			go.SetActive(flag);
		}
	}

	IEnumerator TogglePartsOffDelay() {
		yield return new WaitForSeconds(6f);
		ToggleParts(false);
	}

	void HandleStateChangeEvent(State to_state) {
		if (to_state == State.WARPGATE) {
			// Started by method name as a string, so renaming TogglePartsOffDelay requires
			// changing this string too.
			StartCoroutine("TogglePartsOffDelay");
		}
	}

	void OnEnable() {
		GameManager.StateChangeEvent += HandleStateChangeEvent;
	}

	void OnDisable() {
		GameManager.StateChangeEvent -= HandleStateChangeEvent;
	}
}
