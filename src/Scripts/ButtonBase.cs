/*
 * Gives a clickable object button behaviour: it shrinks to 95% while held, plays a click sound,
 * and on a completed click reports its own name and object to the assigned listener.
 */
using UnityEngine;

public class ButtonBase : MonoBehaviour
{
    [SerializeField]
    private ButtonListener listener;

    private Vector3 base_scale = Vector3.one;

    void Start() {
        // The pressed scale is relative to this captured scale.
        base_scale = transform.localScale;
    }

    void OnMouseOver() {
    }

    void OnMouseExit() {
    }

    void OnMouseDown() {
        transform.localScale = base_scale * 0.95f;
        if (SoundManager.Instance) {
            SoundManager.Instance.PlaySound("Button");
        }
    }

    void OnMouseUp() {
        transform.localScale = base_scale;
    }

    public void SetButtonListener(ButtonListener _listener) {
        listener = _listener;
    }

    void OnMouseUpAsButton() {
        if (listener) {
            listener.ButtonPressByName(gameObject.name);
            listener.ButtonPress(gameObject);
        }
    }

} // ButtonBase
