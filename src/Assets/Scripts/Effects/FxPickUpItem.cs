/*
 * Rises by height while fading over time, then destroys itself. The start position is taken in
 * Start.
 */
using UnityEngine;

public class FxPickUpItem : MonoBehaviour {
	public tk2dSprite sprite;
	[SerializeField] private float time = 1f;
	[SerializeField] private float height = 60f;

	private Vector3 pos_base;
	private float timer;

	void Start () {
		pos_base = transform.position;
	}

	void Update () {
		timer += Time.deltaTime;
		float k = timer / time;
		if (k > 1) k = 1;
		transform.position = pos_base + new Vector3(0, height, 0) * Easing.easeOutCubic(k, 0, 1, 1);
		Color c = sprite.color;
		// 1-k² fades slowly at first: at k=0.5, alpha is still 0.75.
		c.a = 1 - k * k;
		sprite.color = c;
		if (k >= 1) {
			Destroy(gameObject);
		}
	}
}
