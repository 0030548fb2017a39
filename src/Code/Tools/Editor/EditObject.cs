/*
 * Holds an InfoObject reference, hidden from the Inspector.
 */
using UnityEngine;

public class EditObject : MonoBehaviour {

	[HideInInspector] public InfoObject info_object;

	void Start () {
	
	}

	void Update () {
	
	}
}
