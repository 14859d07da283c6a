/*
 * Tracks the jump gate's direct children whose names contain "light", each starting with the
 * blinking material. Every CollectEvent turns the first still-blinking light solid and grows the
 * electric ball's start size by 5. Once no blinking light remains, it raises WarpReadyEvent, which
 * GameManager turns into the WARPGATE transition.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class PowerLight {
	public Transform light;
	public bool isBlink { get; private set; }

	public PowerLight(Transform go, Material blink_mat)  {
		light = go;
		ActivateBlinkingLight(blink_mat);
		isBlink = true;
	}

	public void ActivateBlinkingLight(Material mat){
		isBlink = true;
		light.renderer.material = mat;
	}

	public void ActivateSolidLight(Material mat) {
		isBlink = false;
		light.renderer.material = mat;
	}
}



public class JumpGateLights : MonoBehaviour {

	public ParticleSystem electricBall;
	private float _electricBallSize;

	private List<PowerLight> _powerLights;

	public Material blinkingLight;
	public Material solidLight;

	public float electricBallSize = 25f;

	void Awake() {
		_powerLights  = new List<PowerLight>();

		foreach (Transform t in transform) {
			// A case-sensitive substring test on the name, applied only to direct children of this
			// transform.
			if (t.name.Contains("light")) {
				_powerLights.Add(new PowerLight(t, blinkingLight));
			}
		}
	}

	void Start () {
		Init();
	}

	public void Init() {
		foreach (PowerLight p in _powerLights) {
			p.ActivateBlinkingLight(blinkingLight);
		}

		_electricBallSize = electricBallSize;
		electricBall.startSize = _electricBallSize;
	}

	public void ActivateLight() {
		// Starting at size 25 with three lights, three collects give sizes 30, 35 and 40.
		PowerLight p = _powerLights.Find(s => s.isBlink == true);
		if (p != null) {
			_electricBallSize += 5f;
			SetElectricBallSize(_electricBallSize);

			p.ActivateSolidLight(solidLight);
		}


		// Checked even when no light was switched, so a collect after all lights are solid raises
		// WarpReadyEvent again.
		if (AreAllLightsActivated()) {
			OnWarpReady();
		}
	}

	bool AreAllLightsActivated() {
		PowerLight p = _powerLights.Find(s => s.isBlink == true);
		return (p == null);
	}

	public void SetElectricBallSize(float size) {
		electricBall.startSize = size;
	}

	public static event Action WarpReadyEvent;

	void OnWarpReady() {
		if (WarpReadyEvent != null) {
			WarpReadyEvent();
		}
	}

	void HandleCollectEvent() {
		ActivateLight();
	}

	void OnEnable() {
		Collector.CollectEvent += HandleCollectEvent;
	}

	void OnDisable() {
		Collector.CollectEvent -= HandleCollectEvent;
	}
}
