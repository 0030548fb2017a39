/*
 * A star pop. Awake hides it at zero scale, Show waits out a delay and then shrinks it from three
 * times its scale down to its base with a bounce, and ShowFast sets the base scale at once.
 */
using UnityEngine;

public class FxGetStar : MonoBehaviour {
	[SerializeField] private float time = 0.4f;

	private Vector3 base_scale = Vector3.one;
	private float timer;
	private float delay;
	private bool playing = false;

	void Awake () {
		base_scale = transform.localScale;
		transform.localScale = Vector3.zero;
	}

	public void Show (float _delay) {
		delay = _delay;
		timer = 0;
		playing = true;
	}

	public void ShowFast () {
		playing = false;
		transform.localScale = base_scale;
	}

	void Update () {
		if (!playing) return;
		if (delay > 0) {
			delay -= Time.deltaTime;
			return;
		}
		timer += Time.deltaTime;
		float k = timer / time;
		if (k > 1) k = 1;
		// At k=0 the factor is 3, and at k=1 it is 1. Overshoot 2 pushes the ease above 1, so the
		// factor dips below 1 before ending.
		transform.localScale = base_scale * (3 - 2 * Easing.EaseOutBack(k, 0, 1, 1, 2));
		if (k >= 1) playing = false;
	}
}
