using UnityEngine;
using System.Collections;

public class WarpSpeed : MonoBehaviour {

	//-----------------------------------------------------------------------
	// animatior string
	private const string animWarp = "isWarp";
		
	//-----------------------------------------------------------------------
	// Aud & animation component
	public AudioSource audioSrc;
	public AudioClip audioWarpStart;
	public AudioClip audioWarpLoop;
	public AudioClip audioWarpStop;
	private Animator _animator;
	private Transform _myTransform;
	
	//-----------------------------------------------------------------------
	// Awake Section
	void Awake () {
		_myTransform = transform;
		// components
		_animator = _myTransform.GetComponent<Animator>();
		
		// Note this is starfield, explode ship uses a separate renderer
		_myTransform.renderer.enabled = false;
	}
	
	//-----------------------------------------------------------------------
	// Warp Speed Sequence
	//-----------------------------------------------------------------------
	private IEnumerator WarpStartSequence(float delay) {
		// The warp visuals start after the delay plus 1.5 s: 8 s for WARPGATE, 2.25 s for
		// WARPHOME.
		yield return new WaitForSeconds(delay);
		// Sfx
		audioSrc.PlayOneShot(audioWarpStart);		// sound gets cut at warp
		// Wait for aud - pitch up
		yield return new WaitForSeconds(1.50f);
		Warp();
	}
	
	private IEnumerator WarpStopSequence() {
		// The loop stops one second after the arrival state.
		yield return new WaitForSeconds(1.0f);		// almost seems instant so that arrival in space looks cool
		StopWarp();		// play warp stop	then full sfx
	}
	
	private void Warp() {
		// AudioPlayback
		audioSrc.clip = audioWarpLoop;
		audioSrc.loop = true;
		audioSrc.Play();
		
		// VFXPlayback
		_animator.SetBool(animWarp, true);
		// The animator bool and the renderer are switched together both here and in StopWarp.
		_myTransform.renderer.enabled = true;
	}
	
	private void StopWarp() {
		// AudioPlayback
		audioSrc.loop = false;
		audioSrc.Stop();
		// The stop sound plays as a one-shot after the looping clip is stopped.
		audioSrc.PlayOneShot(audioWarpStop);
		
		// VFXPlayback
		_animator.SetBool(animWarp, false);
		_myTransform.renderer.enabled = false;
	}
	
	//-----------------------------------------------------------------------
	// Event Handling Section
	//-----------------------------------------------------------------------
	private void HandleStateChangeEvent(State to_state) {
		// Each start state pairs with a later stop state: WARPGATE with STARTASTEROIDS, and
		// WARPHOME with INTROHOME.
		if (to_state == State.WARPGATE) {
			StartCoroutine(WarpStartSequence(6.5f));	// wait for catscene dialog
		}
		else if (to_state == State.STARTASTEROIDS) {
			StartCoroutine(WarpStopSequence());
		}
		else if (to_state == State.WARPHOME) {
			StartCoroutine(WarpStartSequence(0.75f));	// wait for catscene dialog - gotta go fast - ep3
		}
		else if (to_state == State.INTROHOME) {
			StartCoroutine(WarpStopSequence());
		}
	}

	void OnEnable() {
		GameManager.StateChangeEvent += HandleStateChangeEvent;
	}

	void OnDisable() {
		GameManager.StateChangeEvent -= HandleStateChangeEvent;
	}
}
