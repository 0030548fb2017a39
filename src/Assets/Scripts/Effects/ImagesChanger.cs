/*
 * Plays a one-shot frame animation. SetSprites builds the names NAME_1 to NAME_frame_count and
 * shows the first; Update steps every time seconds, then destroys the object after the last frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ImagesChanger : MonoBehaviour {
	[SerializeField] private tk2dSprite sprite;
	[SerializeField] private int frame_count = 4;
	[SerializeField] private float time = 0.08f;

	private List<string> frames = new List<string>();
	private int frame;
	private float timer;

	public void SetSprites (string sprite_name) {
		frames.Clear();
		for (int i = 1; i <= frame_count; ++i) {
			frames.Add(sprite_name + "_" + i);
		}
		frame = 0;
		timer = 0;
		sprite.SetSprite(frames[frame]);
	}

	void Update () {
		if (frames.Count == 0) return;
		timer += Time.deltaTime;
		if (timer < time) return;
		timer = 0;
		frame++;
		// With 4 frames and 0.08 s, frames show at about 0, 0.08, 0.16 and 0.24 s, and the object
		// goes at about 0.32 s. Resetting the timer to 0 drops any excess.
		if (frame >= frames.Count) {
			Destroy(gameObject);
			return;
		}
		sprite.SetSprite(frames[frame]);
	}
}
