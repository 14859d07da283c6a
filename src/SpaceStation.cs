/*
 * At Start, shows the assigned station object and enables the collider on this object. TurnOff
 * reverses both steps, so the visual and the collider change together.
 */
using UnityEngine;

public class SpaceStation : MonoBehaviour {
	public GameObject spaceStation;
	
	//-----------------------------------------------------------------------
	// Main Section
	void Start () {
		Init();
	}
		
	//-----------------------------------------------------------------------
	// Station Sequence
	//-----------------------------------------------------------------------
	private void Init() {
		TurnOn();
	}
	
	private void TurnOff() {
		spaceStation.SetActive(false);
		collider.enabled = false;
	}
	
	private void TurnOn() {
		spaceStation.SetActive(true);	// booyah!
		collider.enabled = true;
	}
}
