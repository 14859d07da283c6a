/*
 * Every fifth frame, casts a ray backward from this object, shows the locked reticle material when
 * it hits an "Enemy"-tagged object, and raises the static TargetLockEvent with true on such a hit
 * and false on no hit.
 */
using UnityEngine;

public class ReticleRaycaster : MonoBehaviour {
	public Material reticleNormal;
	public Material reticleLocked;
	public Renderer reticle;
	public float raycastDistance = 5000.0f;

	private RaycastHit hit;
	private Vector3 fwd;

	private int tmp;
	public static event System.Action<bool> TargetLockEvent;
	private Transform _transform;
	private int idx = 0;

	void Start () {
		_transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		idx++;
		// idx cycles 1,2,3,4,0, so the raycast runs once per five frames.
		idx = idx % 5;

		if (idx > 0) { return; }

		fwd = _transform.TransformDirection (Vector3.forward);
		// Casts along -fwd, the object's backward direction.
		if (Physics.Raycast (_transform.position, -fwd, out hit, raycastDistance)) {
			if (hit.transform.CompareTag ("Enemy")) {
				OnTargetLock(true);
				reticle.material = reticleLocked;
			} else {
				reticle.material = reticleNormal;
			}
		} else {
			OnTargetLock(false);
			reticle.material = reticleNormal;
		}
	}

	void OnTargetLock(bool flag){
		if (TargetLockEvent != null) {
			TargetLockEvent (flag);
		}
	}
}
