using UnityEngine;

public class ButtonEvent : MonoBehaviour {

	public static event System.Action<string> ButtonClickEvent;

	/// <summary>
	/// Called by the UI button's click; passes this button's name, which GameManager matches.
	/// </summary>
	public void OnButtonClick() {
		if (ButtonClickEvent != null) {
			ButtonClickEvent(name);
		}
	}
}
