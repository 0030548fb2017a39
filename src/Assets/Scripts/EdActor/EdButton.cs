/*
 * A UI button that shows its state through image alpha, full when activated and half when not. It
 * shrinks while pressed, plays a click sound, and on release reports itself to its ButtonListener.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EdButton : MonoBehaviour {

	[SerializeField]
	private ButtonListener listener;
	private Image image;
	private bool activated;

	private void Start() {
		// Start caches the Image before Deactivate needs it.
		this.image = this.gameObject.GetComponent<Image>();
		this.Deactivate();
	}

	private void OnMouseUpAsButton() {
		// Without a listener the click neither activates the button nor reports anything.
		if (this.listener) {
			this.Activate();
			this.listener.ButtonPress(this.gameObject);
		}
	}

	public void Activate () {
		activated = true;
		this.image.color = new Color(1f,1f,1f,1f);
	}

	public void Deactivate() {
		activated = false;
		this.image.color = new Color(1f,1f,1f,0.5f);
	}

	private void OnMouseDown() {
		transform.localScale = Vector3.one * 0.95f;
		if (SoundManager.Instance) {
			SoundManager.Instance.PlaySound("Button");
		}
	}
	private void OnMouseUp() {
		transform.localScale = Vector3.one;
	}

}
