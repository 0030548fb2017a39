/*
 * Shows one bag slot's item sprite and count, or hides both when cleared; an empty id marks an
 * empty slot. Popup grows the slot from zero to full size over popup_time seconds, after an
 * optional delay. Pressing btn_item on a filled slot opens the item info dialog for that id.
 */
using UnityEngine;

public class SlotBagItem : ButtonListener
{
	[SerializeField] private tk2dSprite img_item;
	[SerializeField] private tk2dTextMesh txt_count;

	public string id = string.Empty;

	private float popup_delay = 0;
	private float popup_timer = 0;
	private float popup_time = 0.5f;

	public void SetBagItem(string _id, int count)
	{
		id = _id;
		img_item.SetSprite(id);
		img_item.gameObject.SetActive(true);
		txt_count.text = count.ToString();
		txt_count.gameObject.SetActive(true);
	}

	public void Clear()
	{
		id = string.Empty;
		img_item.gameObject.SetActive(false);
		txt_count.gameObject.SetActive(false);
	}

	public void Popup(float delay = 0)
	{
		popup_delay = delay;
		// A small positive value starts the animation, because Update does nothing while the timer
		// is zero or less.
		popup_timer = 0.001f;
		transform.localScale = Vector3.zero;
	}

	void Update()
	{
		// The delay runs out first, and the scale stays zero meanwhile.
		if(popup_delay > 0)
		{
			popup_delay -= Time.deltaTime;
			return;
		}
		if(popup_timer <= 0) return;

		popup_timer += Time.deltaTime;
		float t = popup_timer / popup_time;
		if(t >= 1)
		{
			t = 1;
			// Zeroing the timer ends the animation after this frame's final scale.
			popup_timer = 0;
		}
		transform.localScale = Vector3.one * Easing.EaseOutBack(t, 0, 1, 1, 1);
	}

	public override void ButtonPressByName(string btn_name)
	{
		base.ButtonPressByName(btn_name);

		switch(btn_name)
		{
		case "btn_item":
			if(id != string.Empty)
			{
				DialogItemInfo dlg = DialogManager.Instance.ShowDialog<DialogItemInfo>("DialogItemInfo");
				if(dlg)
					dlg.Set(id);
			}
			break;
		}
	}
}
