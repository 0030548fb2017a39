/*
 * A tab-like control that holds a list of EdButtons. ActivateEdButton lights the matching one and
 * dims the rest. Select and Unselect show or hide a content object and set the sprite's alpha. A
 * mouse press reports this object to a ButtonListener.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class EdInsetButton : MonoBehaviour {
	[SerializeField]
	private ButtonListener listener;

	[SerializeField]
	private List<EdButton> btns = new List<EdButton>();

	[SerializeField]
	private GameObject content;

	private tk2dBaseSprite sprite;

	private void Awake () {
		// Fetched in Awake, so Select and Unselect can run before Start.
		this.sprite = this.gameObject.GetComponent<tk2dBaseSprite>();
	}

	// Use this for initialization
	private void Start () {
	}

	/// <summary>
	/// If ed_btn is null or not in the list, every button ends up deactivated.
	/// </summary>
	public void ActivateEdButton (EdButton ed_btn) {
		foreach (EdButton btn in btns) {
			if(btn == ed_btn) {
				btn.Activate();
			} else {
				btn.Deactivate();
			}
		}
	}

	public void DeactivateAllButton () {
		foreach (EdButton btn in btns) {
			btn.Deactivate();
		}
	}

	/// <summary>
	/// This reports on mouse down, while EdButton reports on release.
	/// </summary>
	private void OnMouseDown () {
		if (this.listener) {
			this.listener.ButtonPress(this.gameObject);
		}
	}

	private void OnMouseOver () {
	}

	private void OnMouseExit () {
	}

	public void Select () {
		this.content.SetActive(true);

		Color col = this.sprite.color;
		col.a = 1.0f;
		this.sprite.color = col;
	}

	public void Unselect () {
		this.content.SetActive(false);

		// Only the alpha changes to 0.4, so the sprite keeps its tint.
		Color col = this.sprite.color;
		col.a = 0.4f;
		this.sprite.color = col;
	}

	// Update is called once per frame
	private void Update () {
	}
}
