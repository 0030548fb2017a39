/*
 * Fades a tk2dSprite's alpha in one of two ways. SetWork runs a timed linear ramp from one alpha
 * to another and may fire an event when it ends. SetTargetAlpha starts an open-ended approach
 * toward a target alpha. Each call cancels the other mode, and Awake starts the sprite fully
 * transparent.
 */
using UnityEngine;

public delegate void FadeEvent();

public class Fade : MonoBehaviour
{
	[SerializeField] tk2dSprite sprite;

	public event FadeEvent OnFinishShowFade;
	public event FadeEvent OnFinishHideFade;

	float alpha;
	float from;
	float to;
	float time;
	float timer;
	bool work;

	float target_alpha;
	float speed;

	void Awake()
	{
		SetAlpha(0);
	}

	public void SetWork(float _from, float _to, float _time)
	{
		from = _from;
		to = _to;
		time = _time;
		timer = 0;
		work = true;
		// Zeroing speed means that once the ramp ends, an earlier SetTargetAlpha approach does not
		// start again.
		speed = 0;
		SetAlpha(from);
	}

	public void SetTargetAlpha(float _alpha, float _speed)
	{
		target_alpha = _alpha;
		speed = _speed;
		work = false;
	}

	void Update()
	{
		if (work)
		{
			timer += Time.deltaTime;
			// k is the elapsed fraction, clamped to 1. With time 0.5 and timer 0.6, k is 1, so
			// alpha lands exactly on to.
			float k = timer / time;
			if (k > 1) k = 1;
			SetAlpha(from + (to - from) * k);
			if (k >= 1)
			{
				work = false;
				FinishWork();
			}
		}
		else if (speed > 0)
		{
			// Each frame closes the fraction deltaTime*speed of the remaining gap, capped at 1 so
			// it never overshoots. With speed 5 and a 0.02 s frame, 10% of the gap closes.
			SetAlpha(alpha + (target_alpha - alpha) * Mathf.Min(1, Time.deltaTime * speed));
		}
	}

	void FinishWork()
	{
		// The event is chosen by the final alpha, not by direction. A ramp ending at 0 fires
		// OnFinishShowFade, one ending at 1 fires OnFinishHideFade, and one ending in between
		// fires neither.
		if (alpha <= 0 && OnFinishShowFade != null)
		{
			OnFinishShowFade();
		}
		if (alpha >= 1 && OnFinishHideFade != null)
		{
			OnFinishHideFade();
		}
	}

	void SetAlpha(float _alpha)
	{
		alpha = _alpha;
		Color c = sprite.color;
		c.a = alpha;
		sprite.color = c;
	}
}
