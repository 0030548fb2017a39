/*
 * Shows the hero's bag and stats dialog. Show reads the saved Variables, rebuilds one slot per
 * configured position from the prefab, fills the slots in order from the bag items and counts, and
 * writes the stat texts. FinishShow then pops either the first food slot, when need_show_food is
 * set, or every slot in a staggered sequence. ShowInfo and HideInfo toggle an item info panel
 * whose buttons depend on whether the item id contains "food". Awake stores the component in the
 * static Instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DialogHero : DialogBase
{
	public static DialogHero Instance;

	public static int max_slot_count = 16;

	[SerializeField] private GameObject pref_bag_item_slot;

	[SerializeField] private List<Transform> positions = new List<Transform>();

	private List<SlotBagItem> slots = new List<SlotBagItem>();
	private string info_item_id;

	[SerializeField] private GameObject go_info;
	[SerializeField] private tk2dSprite info_sprite;
	[SerializeField] private tk2dTextMesh txt_info_name;
	[SerializeField] private tk2dTextMesh txt_info_desc;
	[SerializeField] private GameObject btns_sell;
	[SerializeField] private GameObject btns_sell_eat;

	[SerializeField] private ExpPanel exp_panel;
	[SerializeField] private EnergyPanel energy_panel;
	[SerializeField] private tk2dTextMesh txt_exp_level;
	[SerializeField] private tk2dTextMesh txt_exp;
	[SerializeField] private tk2dTextMesh txt_intellect;
	[SerializeField] private tk2dTextMesh txt_energy;
	[SerializeField] private tk2dTextMesh txt_luck;

	/// <summary>
	/// When true, FinishShow pops only the first slot holding one of the three food ids instead of
	/// animating every slot.
	/// </summary>
	[HideInInspector] public bool need_show_food = false;

	private void Awake()
	{
		Instance =this;
	}

	public override void Show ()
	{
		Variables vars = Saver.Instance.vars;
		base.Show();

		InitSlots();

		UpdateTexts();
		if(exp_panel)
			exp_panel.Set(vars.exp, vars.exp_level);
	}

	protected override void FinishShow ()
	{
		base.FinishShow ();
		if(need_show_food)
		{
			foreach(SlotBagItem slot in slots)
			{
				if(slot.id == "bag_item_food_1" || slot.id == "bag_item_food_2" || slot.id == "bag_item_food_3")
				{
					slot.Popup();
					break;
				}
			}
		}
		else
		{
			for(int i = 0; i < slots.Count; i++)
			{
				// Each slot starts a little later than the previous one; slot 4 starts at 4 *
				// 0.025 = 0.1 s.
				slots[i].Popup(i * 0.025f);
			}
		}
	}

	private void UpdateTexts()
	{
		Variables vars = Saver.Instance.vars;
		int stars = vars.GetStarsCount();
		// Experience is rebuilt from the star count, not from vars.exp; if stars give 250 exp and
		// max_exp is 100, the level shows 2 and the text shows "50 / 100".
		int exp = stars * Info.exp_at_one_star_after_compelet_level;
		int exp_level = exp / vars.max_exp;
		exp %= vars.max_exp;

		txt_exp_level.text = exp_level.ToString();
		txt_exp.text = exp.ToString() + " / " + vars.max_exp.ToString();

		txt_intellect.text = vars.intellect.ToString();
		txt_energy.text = vars.energy.ToString() + " / " + vars.max_energy.ToString();
		txt_luck.text = vars.luck.ToString();
	}

	public void InitSlots()
	{
		// Removes the slots from any earlier Show so repeated opening does not stack duplicates.
		foreach(SlotBagItem slot in slots)
			Destroy(slot.gameObject);
		slots.Clear();

		for(int i = 0; i < positions.Count; i++)
		{
			GameObject gObj = Instantiate(pref_bag_item_slot, positions[i].position, Quaternion.identity) as GameObject;
			SlotBagItem slot = null;
			if(gObj)
			{
				slot = gObj.GetComponent<SlotBagItem>();
				gObj.transform.SetParent(transform);
			}
			// A slot is kept only if the prefab instantiated and carries SlotBagItem, so
			// slots.Count can be smaller than positions.Count.
			if(slot)
			{
				slots.Add(slot);
			}
		}

		UpdateSlots();
	}

	public void UpdateSlots()
	{
		for(int i = 0; i < slots.Count; i++)
		{
			slots[i].Clear();
		}

		Variables vars = Saver.Instance.vars;

		int iter = 0;
		// bag_counts is read at the same index as bag_items; items beyond the number of slots are
		// not shown.
		for(int i = 0; i < vars.bag_items.Count; i++)
		{
			if(iter < slots.Count)
			{
				slots[iter].SetBagItem(vars.bag_items[i], vars.bag_counts[i]);
				iter++;
			}
		}
	}

	public void ShowInfo(string item_id)
	{
		info_item_id = item_id;
		info_sprite.SetSprite(item_id);
		btns_sell.SetActive(false);
		btns_sell_eat.SetActive(false);

		txt_info_name.text = Info.GetBagItemName(item_id);
		txt_info_desc.text = Info.GetBagItemDesc(item_id);
		// Any id containing "food" anywhere gets the sell-and-eat buttons, all others only sell.
		if(item_id.IndexOf("food") >= 0)
			btns_sell_eat.SetActive(true);
		else
			btns_sell.SetActive(true);

		go_info.gameObject.SetActive(true);
	}

	public void HideInfo()
	{
		go_info.gameObject.SetActive(false);
		info_item_id = string.Empty;
	}

	public override void ButtonPressByName (string btn_name)
	{
		base.ButtonPressByName (btn_name);

		switch(btn_name)
		{
		case "btn_close":
			Close();
			break;
		}
	}

	protected override void UpdateDialog ()
	{
		base.UpdateDialog ();

		// Stat texts are refreshed on every dialog update, not only when the dialog is shown.
		UpdateTexts();
	}
}
