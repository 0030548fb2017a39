/*
 * Destroys its GameObject once more than time seconds have passed.
 */
using UnityEngine;

public class DestroyByTimer : MonoBehaviour {

	public float time = 1f;
	private float timer;

	void Update() {
		timer += Time.deltaTime;
		if (timer > time)
			Destroy (gameObject);
	}
}
