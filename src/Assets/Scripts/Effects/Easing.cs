/*
 * Easing curves in which t is elapsed time, b the start value, c the change and d the duration.
 * Each returns b at t=0 and b+c at t=d. The effects call them with b=0, c=1 and d=1 to get a
 * 0-to-1 factor.
 */
using UnityEngine;

public static class Easing {

	public static float easeInCubic (float t, float b, float c, float d) {
		t /= d;
		return c * t * t * t + b;
	}

	public static float easeOutCubic (float t, float b, float c, float d) {
		// With d=1 and t=0.5, t becomes -0.5, giving -0.125+1=0.875: most of the change happens
		// early.
		t = t / d - 1;
		return c * (t * t * t + 1) + b;
	}

	public static float easeOutQuart (float t, float b, float c, float d) {
		t = t / d - 1;
		return -c * (t * t * t * t - 1) + b;
	}

	public static float EaseOutExpo (float t, float b, float c, float d) {
		// Needed because 2^-10 is not zero, so without it the end would fall about 0.1% short of
		// b+c.
		if (t >= d) return b + c;
		return c * (1 - Pow2(-10 * t / d)) + b;
	}

	// s - overshoot
	public static float EaseOutBack (float t, float b, float c, float d, float s) {
		// Overshoots past b+c before settling. With s=1.5 and t/d=0.8, t is -0.2, giving
		// 0.04*(2.5*-0.2+1.5)+1=1.04.
		t = t / d - 1;
		return c * (t * t * ((s + 1) * t + s) + 1) + b;
	}

	// a - amplitude, p - period
	public static float EaseOutElastic (float t, float b, float c, float d, float a, float p) {
		if (t <= 0) return b;
		t /= d;
		if (t >= 1) return b + c;
		if (p == 0) p = d * 0.3f;
		float s;
		// An amplitude smaller than |c| is replaced by c with a quarter-period phase; otherwise
		// the phase comes from asin(c/a).
		if (a < Mathf.Abs(c)) {
			a = c;
			s = p / 4;
		} else {
			s = p / (2 * Mathf.PI) * (float)System.Math.Asin(c / a);
		}
		return a * Pow2(-10 * t) * Mathf.Sin((t * d - s) * (2 * Mathf.PI) / p) + c + b;
	}

	static float Pow2 (float x) {
		return (float)System.Math.Pow(2, x);
	}
}
