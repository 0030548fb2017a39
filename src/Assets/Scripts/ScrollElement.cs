/*
 * Relays mouse press, drag and release on this object to its ScrollManager's drag calls.
 */
using UnityEngine;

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
