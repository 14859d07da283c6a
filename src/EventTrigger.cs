using UnityEngine;

public class EventTrigger : MonoBehaviour {

	public static event System.Action<string> EventTriggerEvent;

	// call from animation event
	public void OnEventTrigger(string event_name) {
		if (EventTriggerEvent != null) {
			// The name goes on unchanged; listeners decide what it means.
			EventTriggerEvent(event_name);
		}
	}
}
