/*
 * Runs the title logo. The logo first slides down into place. The "tap to start" text then pulses
 * until a tap fades everything out, after which the object enables the daily reward and destroys
 * itself. Update picks one of three phases from the show and hide flags, and all phases share
 * timer.
 */
using UnityEngine;

public class DialogLogo : MonoBehaviour
{
	[SerializeField] tk2dSprite logo;
	[SerializeField] tk2dSprite fon;
	[SerializeField] tk2dTextMesh word_tap_to_start;
	
	bool show;
	bool hide;
	float timer;
	float time = 0.5f;

	float fon_a;

	Vector3 start = Vector3.zero;
	Vector3 finish = Vector3.zero;
	
	void Start()
	{
		finish = logo.transform.localPosition;
		// The logo starts 100 units above its scene position and eases down over 1 second.
		start = finish + new Vector3(0, 100);

		show = true;
		time = 1.0f;
	}

	void OnMouseDown()
	{
		// Taps are ignored while the logo is sliding in or already fading out.
		if(show)return;
		if(hide)return;

		hide = true;
		// The background's current alpha is saved so the fade scales down from it rather than from
		// 1.
		fon_a = fon.color.a;

		GlobalMap.Instance.ShowMovingPanels();

		timer = 0;
		time = 0.5f;
	}

	void Update()
	{
		if(show)
		{
			timer += Time.deltaTime;
			float t = timer / time;
			if(t > 1)t = 1;
			
			logo.transform.localPosition = start + (finish - start) * Easing.easeOutCubic(t, 0, 1, 1);
			
			if(t >= 1)
			{
				show = false;
			}
		}
		else if(hide)
		{
			timer += Time.deltaTime;
			float t = timer / time;
			if(t > 1)t = 1;

			Color c = logo.color;
			c.a = 1 - t;
			logo.color = c;

			c = fon.color;
			c.a = fon_a * (1 - t);
			fon.color = c;

			c = word_tap_to_start.color;
			c.a = 1 - t;
			word_tap_to_start.color = c;

			if(t >= 1)
			{
				GlobalMap.Instance.is_can_show_daily_reward = true;
				Destroy(gameObject);
			}
		}
		else
		{
			// The timer keeps counting from where the slide-in stopped. Alpha is sin² × 0.5 + 0.5,
			// so it swings between 0.5 and 1; at timer = π/2 it reaches 1.
			timer += Time.deltaTime;
			
			float a = Mathf.Sin(timer);

			Color c = word_tap_to_start.color;
			c.a = a * a * 0.5f + 0.5f;
			word_tap_to_start.color = c;
		}
	}
}
