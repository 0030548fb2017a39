/*
 * Fades a tk2d circle in while shrinking it, or fades it out. Show raises alpha from 0 to 0.9 over
 * 0.5 seconds while scale falls from 3 to 1; Hide lowers alpha to 0 over 0.1 seconds.
 */
using UnityEngine;

public class CircleFade : MonoBehaviour {

	[SerializeField] private tk2dBaseSprite circle;

	float timer;
	bool show = false;
	bool hide = false;
	float time = 0.5f;

	void Awake () {
		Color c = circle.color;
		c.a = 0f;
		circle.color = c;
	}

	public void Show() {
		timer = 0f;
		time = 0.5f;
		show = true;
	}

	public void Hide() {
		timer = 0f;
		time = 0.1f;
		hide = true;
	}

	void Update () {
		timer += Time.deltaTime;
		float k = timer / time;
		if (k > 1f) k = 1f;
		
		float WORK_ALPHA = 0.9f;
		
		// If both flags are set, show runs first.
		if (show) {
			Color c = circle.color;
			c.a = k * WORK_ALPHA;
			circle.color = c;
			
			{
				float e = Easing.easeInCubic (k, 0f, 1f, 1f);
				// k of 0 gives scale 3, 0.5 gives 2 and 1 gives 1.
				e = ((1f - k) * 2f) + 1f;
				transform.localScale = Vector3.one * e;
			}
			
			if (k >= 1f) show = false;
		} else if (hide) {
			Color c = circle.color;
			c.a = (1f - k) * WORK_ALPHA;
			circle.color = c;
			
			if (k >= 1f) hide = false;
		}
		
	}

}
