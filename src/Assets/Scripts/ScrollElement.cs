using UnityEngine;

// An item of a ScrollManager's list: dragging it scrolls the list.
public class ScrollElement : MonoBehaviour {
	[HideInInspector] public ScrollManager scroll_manager;

	void OnMouseDown () {
		scroll_manager.StartDrag();
	}

	void OnMouseDrag () {
		scroll_manager.Drag();
	}

	void OnMouseUp () {
		scroll_manager.StopDrag();
	}
}
