/*
 * Drives a full-screen white fade by setting a bool parameter on the attached Animator: true fades
 * to white and false fades back to clear. A separate trigger plays a tavern intro animation.
 * Handlers subscribed in OnEnable react to game state changes and gameplay events. They either set
 * the fade directly or start timed coroutines that fade to white and then clear. The Animator is
 * fetched in Awake, before any handler can use it.
 */
using UnityEngine;
using System.Collections;

public class ScreenFader : MonoBehaviour {

    const string fadeAnim = "isFadeWhite";
    const string tavernIntroTrigger = "tavernIntro";

    Animator _animator;

    void Awake () {
        _animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Waits for delay seconds, holds white for 1.25 s, then clears. For example, a delay of 6
    /// fades to white at 6 s and back to clear at 7.25 s.
    /// </summary>
    IEnumerator WarpStartSequence (float delay) {

        yield return new WaitForSeconds(delay);

        FadeToWhite();

        yield return new WaitForSeconds(1.25f);

        FadeToClear();
    }

    /// <summary>
    /// Fades to white at once and holds it for 3 s before clearing.
    /// </summary>
    IEnumerator WarpOutSequence () {

        FadeToWhite();

        yield return new WaitForSeconds(3f);

        FadeToClear();
    }

    IEnumerator FadeInOut (float start_delay, float between_delay) {

        yield return new WaitForSeconds(start_delay);

        FadeToWhite();

        yield return new WaitForSeconds(between_delay);

        FadeToClear();
    }

    public void FadeToWhite () {

        _animator.SetBool(fadeAnim, true);
    }

    public void FadeToClear () {

        _animator.SetBool(fadeAnim, false);
    }

    /// <summary>
    /// States not listed leave the fade unchanged. Some states only fade to white and stay white
    /// until a later state, such as HANGER, clears it.
    /// </summary>
    void HandleStateChangeEvent (State to_state) {

        if (to_state == State.WARPGATE) {

            StartCoroutine(WarpStartSequence(6f));
        }
        else if (to_state == State.STARTASTEROIDS) {

            StartCoroutine(WarpOutSequence());
        }
        else if (to_state == State.WARPHOME) {

            StartCoroutine(WarpStartSequence(0f));
        }
        else if (to_state == State.INTROHOME) {

            StartCoroutine(WarpOutSequence());
        }
        else if (to_state == State.ARRIVEDSTATION) {

            FadeToWhite();
        }
        else if (to_state == State.HANGER) {

            FadeToClear();
        }
        else if (to_state == State.EP2_BAR) {

            StartCoroutine(PlayTavernIntro());
        }
        else if (to_state == State.EP2_LOAD_CORRIDOOR) {

            FadeToWhite();
        }
        else if (to_state == State.EP2_LOAD_ESCAPE) {

            FadeToWhite();
        }
    }

    IEnumerator PlayTavernIntro () {

        yield return new WaitForSeconds(1f);

        _animator.SetTrigger(tavernIntroTrigger);
    }

    void HandleKilledEvent (Vector3 pos) {

        StartCoroutine(WarpStartSequence(1f));
    }

    void HandleGoneTooFarEvent () {

        StartCoroutine(WarpStartSequence(6f));
    }

    void HandlePrepShootoutEvent () {

        StartCoroutine(FadeInOut(3f, 0.25f));
    }

    void HandleTimeToDockEvent () {

        // Invoke finds the method by its name string, so renaming FadeToWhite would break this 3.5
        // s delayed call without a compile error.
        Invoke("FadeToWhite", 3.5f);
    }

	void OnEnable () {

        GameManager.StateChangeEvent += HandleStateChangeEvent;
        Fly.GoneTooFarEvent += HandleGoneTooFarEvent;
        Collector.KilledEvent += HandleKilledEvent;
        DialogEP2.PrepShootoutEvent += HandlePrepShootoutEvent;
        DestroyerShip.TimeToDockEvent += HandleTimeToDockEvent;
    }

    /// <summary>
    /// Removes the same handlers that OnEnable added, so the static events stop calling this fader
    /// once it is disabled.
    /// </summary>
    void OnDisable () {

        GameManager.StateChangeEvent -= HandleStateChangeEvent;
        Fly.GoneTooFarEvent -= HandleGoneTooFarEvent;
        Collector.KilledEvent -= HandleKilledEvent;
        DialogEP2.PrepShootoutEvent -= HandlePrepShootoutEvent;
        DestroyerShip.TimeToDockEvent -= HandleTimeToDockEvent;
    }
}
