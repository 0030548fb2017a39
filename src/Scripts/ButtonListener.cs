/*
 * Base class with empty virtual button handlers for subclasses to override.
 */
using UnityEngine;

public class ButtonListener : MonoBehaviour
{
    public virtual void ButtonPressByName(string btn_name) {
    }

    public virtual void ButtonPress(GameObject btn) {
    }

} // ButtonListener
