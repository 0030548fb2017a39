/*
 * Moves a scrollbar knob vertically by mouse wheel, or by dragging after a press on this object,
 * clamped between two fixed world heights; its normalized position goes to EditManager to move the
 * level buttons. Dragging stops on any left-button release seen in Update.
 */
using UnityEngine;

public class EditScrollPanel : MonoBehaviour {

	[SerializeField] private GameObject btn_scroll;
	[SerializeField] private GameObject top;
	[SerializeField] private GameObject down;
	[SerializeField] private Camera main_cam;
	bool is_mouse_down = false;

	private void OnMouseDown () {
		is_mouse_down = true;
	}

	private void OnMouseUp() {
	}

	private void OnMouseOver () {
	}

	private void OnMouseExit() {
	}

	void Update() {
		float scroll = Input.GetAxis ("Mouse ScrollWheel");
		
		
		if (Mathf.Abs (scroll) > 0.01f) {
			Vector3 scroll_btn_pos = btn_scroll.transform.position;
			scroll_btn_pos.y += scroll;
			float sy = 2.827f;
			float ey = -1.930447f;
			if (scroll_btn_pos.y > sy) scroll_btn_pos.y = sy;
			if (scroll_btn_pos.y < ey) scroll_btn_pos.y = ey;
			btn_scroll.transform.position = scroll_btn_pos;
			
			// k runs from 0 at the top sy to 1 at the bottom ey, so y = 0.448 gives about 0.5.
			float k = (btn_scroll.transform.position.y - sy) / (ey - sy);		
			EditManager.Instance.SetLevelBtnsPos(k);
		}

		if (is_mouse_down) {
			Vector3 mouse_world_pos = main_cam.ScreenToWorldPoint(Input.mousePosition);
			mouse_world_pos.z = -2f;
			// Keeps the knob on this panel's x, so dragging moves it only vertically.
			mouse_world_pos.x = this.transform.position.x;

			float sy = 2.827f;
			float ey = -1.930447f;
			if (mouse_world_pos.y > sy) mouse_world_pos.y = sy;
			if (mouse_world_pos.y < ey) mouse_world_pos.y = ey;
			
			btn_scroll.transform.position = mouse_world_pos;
			
			float k = (btn_scroll.transform.position.y - sy) / (ey - sy);		
			EditManager.Instance.SetLevelBtnsPos(k);
		}

		if (Input.GetMouseButtonUp (0))
			is_mouse_down = false;
	}
}
