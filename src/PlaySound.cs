/*
 * Plays audioclip once on audioSrc whenever an EventTriggerEvent carries a name equal to
 * triggerName, or whenever Play is called directly.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour {
	public AudioSource audioSrc;
	public AudioClip audioclip; 
	public string triggerName;

	public void Play() {
		audioSrc.PlayOneShot(audioclip);
	}

	void HandleEventTriggerEvent(string event_name) {
		if (event_name.Equals(triggerName)) {
			Play();
		}
	}

	void OnEnable() {
		EventTrigger.EventTriggerEvent += HandleEventTriggerEvent;
	}

	void OnDisable() {
		EventTrigger.EventTriggerEvent -= HandleEventTriggerEvent;
	}
}
