/*
 * Animates the object's scale with a damped spring: each frame pulls scale toward the target,
 * clamps it to 0..1.2, and multiplies the X/Y size captured in Start.
 */
using UnityEngine;

public class Spring : MonoBehaviour {
	public float scale = 1;
	float accelerator;
	private float target_scale = 1;
	Vector2 baseScale = new Vector2(1.0f, 1.0f);

	void Start () {
		baseScale.x = gameObject.transform.localScale.x;
		baseScale.y = gameObject.transform.localScale.y;
	}
	
	void Update () {
		// The force is capped at ±5, and the velocity keeps 70% of itself each frame, which damps
		// the oscillation.
		float force = (target_scale - scale) * Time.deltaTime * 10;
		if (force > 5) {
			force = 5;
		}
		if (force < -5) {
			force = -5;
		}
		accelerator += force;
		accelerator *= 0.7f;

		scale += accelerator;
		if (scale > 1.2f) {
			scale = 1.2f;
		}
		if (scale < 0) {
			scale = 0;
		}
		// Z takes the raw scale, not a base value.
		transform.localScale = new Vector3(baseScale.x * scale, baseScale.y * scale, scale);
	}

	/// <summary>
	/// Setting both values starts the spring at rest at that scale.
	/// </summary>
	public void Init(float scl = 0) {
		scale = scl;
		target_scale = scl;
	}

	public void SetScale(float new_scale) {
		scale = new_scale;
	}
	public void SetTargetScale(float new_scale) {
		target_scale = new_scale;
	}
}
