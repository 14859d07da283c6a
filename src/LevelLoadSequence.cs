/*
 * Drives the title screen. On LOADGAME or EP2_LOADGAME it hides the title, menu and chair text,
 * then shows a countdown with one beep per second. It then loads scene 2 or scene 5 respectively.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelLoadSequence : MonoBehaviour {
	public GameObject title;
	public GameObject menu;
	public GameObject text1;
	public Text text2;
	public Text textChair;

	public AudioSource audioSrc;
	public AudioClip audioCountDown;
	private int _levelToLoad;

	void Start() {
		title.SetActive(true);
		menu.SetActive(true);
		text1.SetActive(false);
		text2.gameObject.SetActive(false);
		textChair.gameObject.SetActive(true);
	}

	void LoadGame() {
		title.SetActive(false);
		menu.SetActive(false);
		text1.SetActive(true);
		textChair.gameObject.SetActive(false);
		
		StartCoroutine(StartLoadSequence());
	}

	/// <summary>
	/// Counts 9 down to 1 after an initial one-second wait, one step per second, so the load comes
	/// about ten seconds after LoadGame.
	/// </summary>
	int ctr = 9;

	IEnumerator StartLoadSequence() {
		yield return new WaitForSeconds(1f);
		text2.gameObject.SetActive(true);
		while (ctr > 0) {
			text2.text = "starting in ..." + ctr.ToString();
			audioSrc.PlayOneShot(audioCountDown);
			yield return new WaitForSeconds(1f);
			ctr--;
		}

		Application.LoadLevel(_levelToLoad);
	}

	void HandleStateChangeEvent(State to_state) {
		if (to_state == State.LOADGAME) {
			LoadGame();
			// Set just after LoadGame starts the coroutine, which is early enough because the
			// coroutine reads it only after its waits.
			_levelToLoad = 2;
		} else if (to_state == State.EP2_LOADGAME) {
			LoadGame();
			_levelToLoad = 5;
		}
	}

	void OnEnable() {
		GameManager.StateChangeEvent += HandleStateChangeEvent;
	}

	void OnDisable() {
		GameManager.StateChangeEvent -= HandleStateChangeEvent;
	}

}
