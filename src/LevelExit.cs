/*
 * Shows a glowing, trigger-enabled exit only after the state reaches EP2_BAR_READY_TO_LEAVE. The
 * first contact from a Player-tagged collider or an object named wallcheck hides the glow and
 * requests EP2_LOAD_CORRIDOOR, which GameManager follows by loading scene 6 after two seconds.
 */
using UnityEngine;

public class LevelExit : MonoBehaviour {

	/// <summary>
	/// Name of the Animator bool parameter; it must match the parameter in the controller.
	/// </summary>
	private const string isGlowing = "isGlowing";

	[SerializeField]
	private Renderer _renderer;
	[SerializeField]
	private Animator _anim;

	private bool _isReadyToLeave;

	void Awake() {
		// Replaces any serialized references with this object's own components.
		_renderer = GetComponent<Renderer>();
		_anim = GetComponent<Animator>();
	}

	void Start () {
		DisableGlow();
	}

	void EnableGlow() {
		_renderer.enabled = true;
		_anim.SetBool(isGlowing, true);
	}

	void DisableGlow() {
		_anim.SetBool(isGlowing, false);
		_renderer.enabled = false;
	}

	void HandleStateChangeEvent(State to_state) {
		if (to_state == State.EP2_BAR) {
			collider.enabled = false;
			DisableGlow();
		} else if (to_state == State.EP2_BAR_READY_TO_LEAVE) {
			collider.enabled = true;
			EnableGlow();
			_isReadyToLeave = true;
		}
	}

	void OnTriggerEnter(Collider collider) {
		// Trigger contacts are ignored until EP2_BAR_READY_TO_LEAVE has been entered, and again once the exit starts.
		if (!_isReadyToLeave) return;

		if (collider.CompareTag("Player") || collider.name.Equals("wallcheck")) {
			//func te load new level corridoor
			_isReadyToLeave = false;
			DisableGlow();
			GameManager.instance.StateTransition(State.EP2_LOAD_CORRIDOOR);
		}
	}
	
	void OnEnable() {
		GameManager.StateChangeEvent += HandleStateChangeEvent;
	}

	void OnDisable() {
		GameManager.StateChangeEvent -= HandleStateChangeEvent;
	}

}
