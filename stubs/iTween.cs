// Stand-in for iTween (a third-party tween script, not served by any registry), not iTween itself:
// only ShakeRotation, which src/ calls. See README.md.
using UnityEngine;

public class iTween : MonoBehaviour {
	private Quaternion _rest;
	private Vector3 _amount;
	private float _timeLeft;

	/// <summary>
	/// Each frame for time seconds the target's rotation is offset by random angles within
	/// ±amount degrees per axis, then put back.
	/// </summary>
	public static void ShakeRotation(GameObject target, Vector3 amount, float time) {
		iTween shake = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		if (shake._timeLeft <= 0f) shake._rest = target.transform.rotation;
		shake._amount = amount;
		shake._timeLeft = time;
	}

	void Update() {
		if (_timeLeft <= 0f) return;
		_timeLeft -= Time.deltaTime;
		Vector3 angles = new Vector3(Random.Range(-_amount.x, _amount.x), Random.Range(-_amount.y, _amount.y), Random.Range(-_amount.z, _amount.z));
		transform.rotation = _timeLeft > 0f ? Quaternion.Turned(_rest, angles) : _rest;
	}
}
