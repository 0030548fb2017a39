/*
 * A falling particle: it launches up at 150 with a random sideways speed within ±60, falls under
 * gravity 600, fades linearly over time, and then destroys itself.
 */
using UnityEngine;

public class FxDrop : MonoBehaviour {
	public tk2dSprite sprite;
	[SerializeField] private float time = 1f;

	private Vector3 speed;
	private float timer;

	void Awake () {
		if (sprite == null) {
			sprite = GetComponent<tk2dSprite>();
		}
		speed = new Vector3(Random.Range(-60f, 60f), 150, 0);
	}

	void Update () {
		timer += Time.deltaTime;
		// Starting at 150 up and losing 600 per second, it stops rising after 0.25 s.
		speed.y -= 600 * Time.deltaTime;
		transform.position = transform.position + speed * Time.deltaTime;
		float k = timer / time;
		if (k > 1) k = 1;
		if (sprite) {
			Color c = sprite.color;
			c.a = 1 - k;
			sprite.color = c;
		}
		if (k >= 1) {
			Destroy(gameObject);
		}
	}
}
