/*
 * Auto-fire control, switched ON and OFF by the dialog's activate and deactivate cannon events.
 * While ON, it casts a ray forward each frame, and a hit on an Enemy-tagged object is reported
 * through TargetLockEvent. After about half a second of lock, and once the cooldown has expired,
 * it fires a six-shot volley that alternates between the left and right cannons.
 */
using UnityEngine;
using System.Collections;

public class PlasmaCannon : MonoBehaviour {

	public enum State {
		ON,
		OFF
	}

	[SerializeField]
	private State _state;
	public AudioClip audioCannon;
	public AudioClip audioPowerOn;

	public Transform leftCannon;
	public Transform rightCannon;
	public PlasmaBall[] leftBullets;
	public PlasmaBall[] rightBullets;

	private Transform _transform;

	public float raycastDistance = 20000f;
	public float coolDownTimer = 10f;
	private float _coolDownTimer;
	private RaycastHit hit;
	private Vector3 fwd;

	public static event System.Action<bool> TargetLockEvent;

	public static event System.Action<bool> CoolDownEvent;


	void Start () {
		_transform = transform;
		Init();
	}
	
	void Init() {
		ChangeState(State.OFF);
	}

	void ChangeState(State to_state) {
		_state = to_state;
	}

	void ActivateCannons() {
		// Gives a five-second grace period after power-on before the first volley.
		_coolDownTimer = 5f;
		audio.PlayOneShot(audioPowerOn);
		ChangeState(State.ON);
	}

	void DeActivateCannons() {
		ChangeState(State.OFF);
	}

	void FireCannons() {
		// The Infinity value set by FireSequence keeps further volleys out until the current one
		// ends.
		if (_coolDownTimer >  0) return;
		StartCoroutine(FireSequence());
	}

	void Update () {

		switch (_state) {
			case State.ON:
				DoOn();
				break;

			case State.OFF:
				DoOff();
				break;
		}
	}

	float lockTimer = 0.5f;

	void DoOn () {
		_coolDownTimer -= Time.deltaTime;

		fwd = _transform.TransformDirection (Vector3.forward);

		if (Physics.Raycast (_transform.position, fwd, out hit, raycastDistance)) {
			// A hit on anything not tagged Enemy leaves both the lock state and lockTimer
			// unchanged.
			if (hit.transform.CompareTag ("Enemy")) {
				if (lockTimer < 0f)
					FireCannons ();

				OnTargetLock(true);
				lockTimer -= Time.deltaTime;
			}
		} else {
			OnTargetLock(false);
			// lockTimer counts down only while locked and goes back to 0.5 when the ray hits
			// nothing.
			lockTimer = 0.5f;
		}
	}

	void DoOff () {
		//do nada
	}

	void OnTargetLock(bool flag) {
		if (TargetLockEvent != null) {
			TargetLockEvent(flag);
		}
	}

	IEnumerator FireSequence() {
		// Blocks re-entry for the two-second volley; OnCoolDown then restores the configured
		// delay.
		_coolDownTimer = Mathf.Infinity;
		audio.pitch = Random.Range(0.95f, 1.05f);
		audio.PlayOneShot(audioCannon);
		yield return new WaitForSeconds(1.5f);
		// Uses indices 0 to 2 of each bullet array, so each array needs at least three balls.
		leftBullets[0].Fire(leftCannon);
		yield return new WaitForSeconds(0.1f);
		rightBullets[0].Fire(rightCannon);
		yield return new WaitForSeconds(0.1f);
		leftBullets[1].Fire(leftCannon);
		yield return new WaitForSeconds(0.1f);
		rightBullets[1].Fire(rightCannon);
		yield return new WaitForSeconds(0.1f);
		leftBullets[2].Fire(leftCannon);
		yield return new WaitForSeconds(0.1f);
		rightBullets[2].Fire(rightCannon);
		OnCoolDown();
	}

	void OnCoolDown() {
		_coolDownTimer = coolDownTimer; 
		if (CoolDownEvent != null) CoolDownEvent(true);
	}

	void HandleActivateCannonsEvent() {
		ActivateCannons();
	}

	void HandleDeactiveCannonsEvent() {
		DeActivateCannons();
	}

	
	void OnEnable() {
		Dialog.ActivateCannonsEvent += HandleActivateCannonsEvent;
		Dialog.DeactiveCannonsEvent += HandleDeactiveCannonsEvent;
	}

	void OnDisable() {
		Dialog.ActivateCannonsEvent -= HandleActivateCannonsEvent;
		Dialog.DeactiveCannonsEvent -= HandleDeactiveCannonsEvent;
	}
}
