/*
 * Fades a white-tinted overlay in or out at two alpha units per second, so a full fade takes half
 * a second. Show and Hide start from the opposite extreme and animate, while FastShow and FastHide
 * jump straight to the end value. IsShowing reports only the show flag, not whether the fade has
 * finished.
 */
using UnityEngine;

public class DarkScreen : MonoBehaviour {

	bool show = false;
	bool hide = false;

	float alpha = 1f;

	void Start () {
	}

	public bool IsShowing() {
		return show;
	}

	public void Show() {
		show = true;
		hide = false;
		alpha = 0f;
		GetComponent<Renderer>().material.color = new Color (1f, 1f, 1f, alpha);
	}

	public void FastShow() {
		show = true;
		hide = false;
		alpha = 1f;
		GetComponent<Renderer>().material.color = new Color (1f, 1f, 1f, alpha);
	}

	public void FastHide() {
		show = false;
		hide = true;
		alpha = 0f;
		GetComponent<Renderer>().material.color = new Color (1f, 1f, 1f, alpha);
	}

	public void Hide() {
		show = false;
		hide = true;
		alpha = 1f;
		GetComponent<Renderer>().material.color = new Color (1f, 1f, 1f, alpha);
	}

	void Update ()  {
		if (show && alpha < 1f) {
			alpha += Time.deltaTime * 2f;
			if (alpha > 1f) alpha = 1f;
			GetComponent<Renderer>().material.color = new Color (1f, 1f, 1f, alpha);
		}

		if (hide && alpha > 0f) {
			alpha -= Time.deltaTime * 2f;
			if (alpha < 0f) alpha = 0f;
			GetComponent<Renderer>().material.color = new Color (1f, 1f, 1f, alpha);
		}
	}
}
