/*
 * An editor grid piece. Set names it, chooses its sprite by that name and stores its cell
 * coordinates. Clicking it selects it in EdManager. On start it scales in over half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EdObject : MonoBehaviour {

	[SerializeField]
	private tk2dSprite sprite;

	[HideInInspector]
	public int x;

	[HideInInspector]
	public int y;
	
	// Use this for initialization
	private void Start () {
		StartCoroutine(Showing());
	}

	public void Set (string _name, int _x, int _y) {
		this.name = _name;
		// The sprite is looked up by the same string that becomes the object name.
		this.sprite.SetSprite(this.name);
		this.x = _x;
		this.y = _y;
	}

	private void OnMouseDownAsButton () {
		if (EdManager.instance) {
			EdManager.instance.SelectEdObject(this);
		}
	}

	private IEnumerator Showing () {
		float timer = 0.0f;
		float time = 0.5f;
		while (timer <	time) {
			timer = timer + Time.deltaTime;
			// t is clamped to 1, so the easing never gets a value past the end of the animation.
			float t = Mathf.Min((timer/time), 1);
			transform.localScale = Vector3.one * Easing.EaseOutBack(t, 0.5f, 0.5f, 1, 2.5f);
			yield return null;
		}
	}


}
