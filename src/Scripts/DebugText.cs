/*
 * Text label that can be replaced or appended to line by line.
 */
using UnityEngine;

public class DebugText : MonoBehaviour {

	[SerializeField]
	private tk2dTextMesh txt;

    public void SetText(string text) {
        txt.text = text;
    }

    public void AddText(string text) {
        // Each appended piece ends with a newline.
        txt.text = txt.text + text + "\n";
    }

} // DebugText
