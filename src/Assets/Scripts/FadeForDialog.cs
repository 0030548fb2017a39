/*
 * Only holds a Fade and a mouse-lock object for other code; it has no behaviour of its own.
 */
using UnityEngine;

public class FadeForDialog : MonoBehaviour
{
	public Fade fade;
	public GameObject mouse_lock;
}
