/*
 * A level list entry bound to an InfoLevel. It shows the level name and pack, turns white when
 * selected and gray otherwise, and clicking makes its level the current one in EditManager.
 */
using UnityEngine;

public class EditLevelButton : ButtonBase {

	[SerializeField]
	private tk2dTextMesh txt;

	[HideInInspector]
	public InfoLevel info_level;

	void Start() {
	}

	public void SetInfoLevel (InfoLevel level) {
		this.info_level = level;
		if (this.info_level != null) { 
			this.txt.text = this.info_level.level_name;
		}
	}

	public void Select () {
		this.txt.color = Color.white;
	}

	public void Unselect () {
		this.txt.color = Color.gray;
	}

	private void OnMouseUpAsButton() {
		EditManager.Instance.SetCurrentInfoLevel(this.info_level);
	}

	public void SetText (string text) {
		this.txt.text = text;
	}

	void Update() {
		// The text is rebuilt every frame, so name or pack edits show at once. While info_level is
		// set, this overwrites any text from SetText.
		this.UpdateText();
	}

	public void UpdateText () {
		if (this.info_level == null) return;
		this.txt.text = this.info_level.level_name  + " [" + this.info_level.level_pack +"]";
	}


}
