/*
 * Play snaps the scale to zero, then springs it to its Awake scale with an elastic ease over time.
 */
using UnityEngine;

public class FxShowPopup : MonoBehaviour {
	[SerializeField] private float time = 0.6f;

	private Vector3 base_scale = Vector3.one;
	private float timer;
	private bool playing = false;

	void Awake () {
		base_scale = transform.localScale;
	}

	public void Play () {
		timer = 0;
		playing = true;
		transform.localScale = Vector3.zero;
	}

	void Update () {
		if (!playing) return;
		timer += Time.deltaTime;
		float k = timer / time;
		if (k > 1) k = 1;
		// With amplitude 1 and period 0.4, the scale wobbles around the base and ends exactly on
		// it at k=1.
		transform.localScale = base_scale * Easing.EaseOutElastic(k, 0, 1, 1, 1, 0.4f);
		if (k >= 1) playing = false;
	}
}
