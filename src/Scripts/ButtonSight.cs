/*
 * Forwards a mouse press to the dialog as a selection of the stored x, y.
 */
using UnityEngine;

public class ButtonSight : MonoBehaviour {

	[HideInInspector]
	public int x;
	
	[HideInInspector]
	public int y;

	[HideInInspector]
	public DialogSelectTarget dialog;

	void OnMouseDown() {
        dialog.SelectTarget(x, y);

	} // OnMouseDown
} // ButtonSight
