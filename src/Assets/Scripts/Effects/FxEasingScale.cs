/*
 * Shows or hides its object by scaling between zero and the scale it had in Awake. Show grows with
 * an overshoot, Hide shrinks with a cubic ease-in, and FastVisible jumps at once and cancels any
 * animation.
 */
using UnityEngine;

public class FxEasingScale : MonoBehaviour {
	[SerializeField] private bool visible = false;
	[SerializeField] private float time = 0.3f;

	private Vector3 base_scale = Vector3.one;
	private float timer;
	private bool work = false;

	void Awake () {
		base_scale = transform.localScale;
		FastVisible(visible);
	}

	public void Show () {
		Work(true);
	}

	public void Hide () {
		Work(false);
	}

	public void FastVisible (bool _visible) {
		visible = _visible;
		work = false;
		transform.localScale = visible ? base_scale : Vector3.zero;
	}

	void Work (bool _visible) {
		// Asking for the current state does nothing, even mid-animation. Reversing restarts at
		// k=0, so the scale first jumps to the full or zero end.
		if (visible == _visible) return;
		visible = _visible;
		timer = 0;
		work = true;
	}

	void Update () {
		if (!work) return;
		timer += Time.deltaTime;
		float k = timer / time;
		if (k > 1) k = 1;
		if (visible) {
			// With overshoot 1.5 the scale passes base_scale, then ends exactly on it at k=1.
			transform.localScale = base_scale * Easing.EaseOutBack(k, 0, 1, 1, 1.5f);
		} else {
			transform.localScale = base_scale * (1 - Easing.easeInCubic(k, 0, 1, 1));
		}
		if (k >= 1) work = false;
	}
}
