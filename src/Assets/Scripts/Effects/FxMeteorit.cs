/*
 * After Set, flies from one point to another over time, speeding up along a cubic ease-in. On
 * arrival it burns the target and destroys itself; before Set it stays still.
 */
using UnityEngine;

public class FxMeteorit : MonoBehaviour {
	[SerializeField] private float time = 0.5f;

	private Vector3 from;
	private Vector3 to;
	private LevelObject target;
	private float timer;
	private bool flying = false;

	public void Set (Vector3 _from, Vector3 _to, LevelObject _target) {
		from = _from;
		to = _to;
		target = _target;
		timer = 0;
		flying = true;
		transform.position = from;
	}

	void Update () {
		if (!flying) return;
		timer += Time.deltaTime;
		float k = timer / time;
		if (k > 1) k = 1;
		transform.position = from + (to - from) * Easing.easeInCubic(k, 0, 1, 1);
		if (k >= 1) {
			flying = false;
			// The Unity truth test skips a target that has already been destroyed.
			if (target) {
				target.Burn();
			}
			Destroy(gameObject);
		}
	}
}
