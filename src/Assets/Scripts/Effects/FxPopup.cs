/*
 * Pulses the scale up by a fraction and back, once or looping, after an optional delay. The scale
 * at the moment play starts from idle is the base, and Stop restores it.
 */
using UnityEngine;

public class FxPopup : MonoBehaviour {
	[SerializeField] private bool loop = false;
	[SerializeField] private float scale = 0.2f;
	[SerializeField] private float time = 0.3f;
	[SerializeField] private bool play_on_start = false;

	private Vector3 base_scale = Vector3.one;
	private float timer;
	private float delay;
	private bool playing = false;

	void Start () {
		if (play_on_start) {
			Play();
		}
	}

	/// <summary>
	/// Only stores values; play_on_start matters only if it is set before Start runs.
	/// </summary>
	public void Set (bool _loop, float _scale, float _time, bool _play_on_start) {
		loop = _loop;
		scale = _scale;
		time = _time;
		play_on_start = _play_on_start;
	}

	public void Play () {
		Play(0);
	}

	public void Play (float _delay) {
		// Taking the base only when idle keeps a mid-pulse restart from treating an enlarged scale
		// as the base.
		if (!playing) {
			base_scale = transform.localScale;
		}
		delay = _delay;
		timer = 0;
		playing = true;
	}

	public void Stop () {
		if (playing) {
			transform.localScale = base_scale;
		}
		playing = false;
	}

	void Update () {
		if (!playing) return;
		if (delay > 0) {
			delay -= Time.deltaTime;
			return;
		}
		timer += Time.deltaTime;
		// Looping subtracts time and keeps the leftover; a single pulse ends through Stop, which
		// puts back base_scale.
		if (timer >= time) {
			if (!loop) {
				Stop();
				return;
			}
			timer -= time;
		}
		// A half sine wave: with scale 0.2, the pulse peaks at 1.2 times at half of time and
		// returns to 1.
		transform.localScale = base_scale * (1 + scale * Mathf.Sin(timer / time * Mathf.PI));
	}
}
