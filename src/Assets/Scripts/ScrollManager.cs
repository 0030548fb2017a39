/*
 * Moves this transform vertically, either following the pointer between StartDrag, Drag and
 * StopDrag, clamped to min_y..max_y, or easing toward a MoveTo target in Update. is_scrolling
 * turns true once a drag passes 10 screen pixels. It is cleared only in the first Update after
 * StopDrag, so code reacting to the same release still sees it.
 */
using UnityEngine;

public class ScrollManager : MonoBehaviour {
	public float max_y = 0;
	[SerializeField] private float min_y = 0;
	[HideInInspector] public bool is_scrolling = false;

	private bool dragging = false;
	private Vector3 drag_mouse;
	private float drag_content_y;
	private bool moving = false;
	private float target_y;

	void Update () {
		if (!dragging) {
			is_scrolling = false;
		}
		if (moving) {
			float y = transform.localPosition.y;
			// Covers deltaTime*5 of the remaining gap, capped at all of it: at 0.02 s and a gap of
			// 100 it moves 10, and within 0.5 it snaps to the target.
			y += (target_y - y) * Mathf.Min(1, Time.deltaTime * 5);
			if (Mathf.Abs(target_y - y) < 0.5f) {
				y = target_y;
				moving = false;
			}
			SetY(y);
		}
	}

	public void SetContentPos (float y) {
		moving = false;
		SetY(y);
	}

	public void MoveTo (float y) {
		target_y = y;
		moving = true;
	}

	public void StartDrag () {
		dragging = true;
		is_scrolling = false;
		moving = false;
		drag_mouse = Input.mousePosition;
		drag_content_y = transform.localPosition.y;
	}

	public void Drag () {
		if (!dragging) return;
		// Until the pointer has moved more than 10 screen pixels vertically from the press, the
		// content stays put, so a short tap doesn't scroll.
		if (Mathf.Abs(Input.mousePosition.y - drag_mouse.y) > 10) {
			is_scrolling = true;
		}
		if (is_scrolling) {
			// The offset is measured in world units through the camera, so the content tracks the
			// pointer rather than raw pixels.
			float y = drag_content_y + WorldY(Input.mousePosition) - WorldY(drag_mouse);
			if (y > max_y) y = max_y;
			if (y < min_y) y = min_y;
			SetY(y);
		}
	}

	public void StopDrag () {
		// Applies the final pointer position before the drag ends.
		Drag();
		dragging = false;
	}

	float WorldY (Vector3 screen_pos) {
		return MainCamera.Instance.ScreenToWorldPoint(screen_pos).y;
	}

	void SetY (float y) {
		Vector3 pos = transform.localPosition;
		pos.y = y;
		transform.localPosition = pos;
	}
}
