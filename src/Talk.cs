/*
 * Animates a talking face by showing a random sprite from talking every quarter second while
 * talking is on, and resetting to the first sprite when it stops.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Talk : MonoBehaviour {
	// img faces
	public Image imageL;
	public Sprite[] talking;
	private bool _isTalking;
	private int idx;
	private int len;
	
	//-----------------------------------------------------------------------
	// Main Section
	void Start () {
		Init();
	}
	
	//-----------------------------------------------------------------------
	// Init Section
	private void Init() {
		StopTalking();
		len = talking.Length;
		idx = 0;
	}
	
	//-----------------------------------------------------------------------
	// Talking Sequence
	//-----------------------------------------------------------------------
	public void StartTalking() {
		// A repeat call while talking is ignored, so only one Talking coroutine runs.
		if (_isTalking == true) {
			return;
		}
		_isTalking = true;
		// Started by name so the StopCoroutine("Talking") call in StopTalking can stop it.
		StartCoroutine("Talking");
	}
	
	public void StopTalking() {
		_isTalking = false;
		StopCoroutine("Talking");
		SetImage(talking[0]);
	}
	
	private void SetImage(Sprite sprite) {
		imageL.sprite = sprite;
	}
	
	private IEnumerator Talking() {
		while(_isTalking) {
			yield return new WaitForSeconds(0.25f);
			idx = Random.Range(0, len);
			SetImage(talking[idx]);
		}
	}
}
