/*
 * Polls the saved diamond count every frame, and on a change it updates the text and plays the
 * popup effect; the add button opens the diamond shop dialog.
 */
using UnityEngine;

public class DiamondsPanel : ButtonListener {
	
	[SerializeField]private tk2dTextMesh txt_diamonds_count;
	[SerializeField]private FxPopup fx_popup;
	
	/// <summary>
	/// Starts at -1, so the first Update always differs, fills the text and plays the popup once.
	/// </summary>
	private int _diamonds = -1;
	
	private float popup_time = 0.5f;
	private float popup_base_scale = 1.0f;
	private float popup_timer;
	
	// Use this for initialization
	void Awake () {
	
	}

    public void Popup()
    {
        // The popup is skipped when no effect is assigned.
        if (fx_popup)
        {
			fx_popup.Play();
		}
	}
	// Update is called once per frame
	void Update () {
		Variables v = Saver.Instance.vars;
		if(_diamonds != v.diamonds){
			Popup();
			_diamonds = v.diamonds;
			txt_diamonds_count.text = v.diamonds.ToString();
		}
	}
	
	public override void ButtonPressByName(string btn_name){
		base.ButtonPressByName(btn_name);
		switch(btn_name){
		case "btn_add":
			DialogManager.Instance.ShowDialog("DialogDiamondShop",true);
			break;
		}
	}
}
