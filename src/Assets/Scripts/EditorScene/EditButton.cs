/*
 * A palette button. Pressing shrinks it to 95% of its original scale and plays a click. Release
 * passes its object name to EditManager as the drop object.
 */
using UnityEngine;

public class EditButton : MonoBehaviour {

	private Vector3 base_scale = Vector3.one;

	private void Start() {
		// The scene-set scale is stored so pressing shrinks relative to it.
		this.base_scale = transform.localScale;
	}

	private void OnMouseUpAsButton() {
		EditManager.Instance.SetDropObject(this.name);
	}

	private void OnMouseDown() {
		transform.localScale = this.base_scale * 0.95f;
		Level.PlaySound("Button");
	}
	private void OnMouseUp() {
		transform.localScale = this.base_scale;
	}
}
