/*
 * Keeps a single persistent instance that holds the current State and broadcasts every change
 * through StateChangeEvent to the other components. ChangeState sets the state, notifies
 * listeners, then loads a scene for certain states, either at once or after a delay.
 * StateTransition also schedules timed follow-up states, and OnLevelWasLoaded picks the entry
 * state for each scene index.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {

	public static GameManager instance = null;
	public State currentState { get; private set; }

	public static event System.Action<State> StateChangeEvent;

	void Awake () {
		// A second copy arriving with a reloaded scene destroys its object; the DontDestroyOnLoad
		// call below still runs for it.
		if (instance == null) instance = this;
		else if (instance != this) Destroy(gameObject);

		DontDestroyOnLoad(gameObject);
	}
	
	void Start () {
		ChangeState(State.TITLE);
	}
	
	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			// Escape quits only on scene 1, which OnLevelWasLoaded treats as the title scene.
			if (Application.loadedLevel == 1)
				Application.Quit();
		}
	}

	/// <summary>
	/// Changes state now and schedules a follow-up: WARPGATE leads to STARTASTEROIDS after 15
	/// seconds, WARPHOME to INTROHOME after 15, and ARRIVEDSTATION to LOADHANGER after 1.
	/// </summary>
	public void StateTransition(State to_state) {
		ChangeState(to_state);
		if (to_state == State.WARPGATE) {
			StartCoroutine(ChangeState(State.STARTASTEROIDS, 15f));
		} else if (to_state == State.WARPHOME) {
			StartCoroutine(ChangeState(State.INTROHOME, 15f));
		} else if (to_state == State.ARRIVEDSTATION) {
			StartCoroutine(ChangeState(State.LOADHANGER, 1f));
		}
	}

	IEnumerator ChangeState(State to_state, float timer) {
		yield return new WaitForSeconds(timer);
		ChangeState(to_state);
	}

	void CheckLevelLoaderState(State to_state) {
		if (to_state == State.LOADHANGER) {
			Application.LoadLevel(3);
		} else if (to_state == State.HANGERDONE) {
			Application.LoadLevel(4);
		} else if (to_state == State.END){
			Application.LoadLevel(1);
		} else if (to_state == State.EP2_LOAD_CORRIDOOR) {
			StartCoroutine(LoadLevelDelay(2f, 6));
		} else if (to_state == State.EP2_LOAD_ESCAPE) {
			StartCoroutine(LoadLevelDelay(3f, 7));
		}
	}

	IEnumerator LoadLevelDelay(float timer, int level) {
		yield return new WaitForSeconds(timer);
		Application.LoadLevel(level);
	}

	void ChangeState(State to_state) {
		currentState = to_state;
		OnStateChange(to_state);

		// Listeners are notified before any level load starts, so they react to the new state in
		// the outgoing scene.
		CheckLevelLoaderState(to_state);
	}

	void OnStateChange(State state) {
		if (StateChangeEvent != null) {
			StateChangeEvent(currentState);
		}
	}

	public void ProcessUIEvent(string evt) {
		if (evt.Contains("ButtonEpisode1")) {
			ChangeState(State.LOADGAME);
		} else if (evt.Contains("ButtonEpisode2")) {
			ChangeState(State.EP2_LOADGAME);
		}
	}


	void OnLevelWasLoaded(int level) {
		switch(level) {
			case 1:
				ChangeState(State.TITLE);
				System.GC.Collect();
				break;
			case 2:
				StateTransition(State.INTRO);
				break;
			case 3:
				StateTransition(State.HANGER);
				break;
			case 4:
				StateTransition(State.ENDSEQUENCE);
				break;
			case 5:
				StateTransition(State.EP2_BAR);
				break;
			case 6:
				StateTransition(State.EP2_CORRIDOOR);
				break;
			case 7:
				StateTransition(State.EP2_THE_ESCAPE);
				break;
			case 8:
				// Scene 8 enters no state and returns to scene 1 after six seconds.
				StartCoroutine(LoadLevelDelay(6f, 1));
				break;
		}
	}

	void HandleWarpReadyEvent() {
		StateTransition(State.WARPGATE);
	}

	void OnEnable() {
		ButtonEvent.ButtonClickEvent += ProcessUIEvent;
		JumpGateLights.WarpReadyEvent += HandleWarpReadyEvent;
	}

	void OnDisable() {
		ButtonEvent.ButtonClickEvent -= ProcessUIEvent;
		JumpGateLights.WarpReadyEvent -= HandleWarpReadyEvent;
	}
}
