/*
 * Plays this object's audio source each time DialogEP2 raises PlayEngineStartEvent.
 */
using UnityEngine;

public class PlaySoundEvent : MonoBehaviour {

	void PlayAudio() {
		audio.Play();
	}

	void HandlePlayEngineStartEvent() {
		PlayAudio();
	}

	void OnEnable() {
		DialogEP2.PlayEngineStartEvent += HandlePlayEngineStartEvent;
	}

	void OnDisable() {
		DialogEP2.PlayEngineStartEvent -= HandlePlayEngineStartEvent;
	}
}
