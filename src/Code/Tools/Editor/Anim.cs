/*
 * Cycles a tk2d sprite through frame_count frames named frame_name plus a four-digit index from
 * 0001, starting on a random frame and advancing every 0.05 seconds, scaled by speed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Anim : MonoBehaviour {

	private tk2dSprite sprite;
	private float timer;
	private float time = 0.05f;
	[SerializeField] private string frame_name = string.Empty;
	[SerializeField] private float speed = 1f;
	[SerializeField] private int frame_count = 16;
	
	private List<string> frames = new List<string> ();
	private int frame;

	void Start () {
		sprite = gameObject.GetComponent<tk2dSprite> ();
		for (int i = 1; i <= frame_count; ++i) {
			string n = frame_name + string.Format("{0:0000}", i);
			frames.Add(n);
		}

		frame = Random.Range(0, frame_count);

		sprite.SetSprite (frames[frame]);
	}
	
	void Update () {
		timer += Time.deltaTime * speed;
		
		if (timer >= time) {
			// Reset to zero rather than reduced by time, so leftover time is dropped.
			timer = 0f;
			frame++;
			if (frame >= frames.Count)
				frame = 0;
			sprite.SetSprite (frames [frame]);
		}
	}
}
