/*
 * Publishes this object's Camera as a static Instance in Awake for other scripts.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour {
	public static Camera Instance = null;
	void Awake(){
		Instance = gameObject.GetComponent<Camera>();
	}
}
