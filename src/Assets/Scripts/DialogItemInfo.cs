/*
 * Shows an item's sprite, localized name and description, plus an eat panel if the id contains
 * "food" or a sell panel otherwise. Eating turns food into energy, and selling goes through a
 * confirmation dialog.
 */
using UnityEngine;

public class DialogItemInfo : DialogBase
{
	[SerializeField] private tk2dTextMesh txt_name;
	[SerializeField] private tk2dTextMesh txt_desc;
	[SerializeField] private tk2dSprite image;
	[SerializeField] private GameObject core_sell;
	[SerializeField] private GameObject core_sell_eat;

	private string id = string.Empty;

	private void Start()
	{
	}
	
	/// <summary>
	/// Set must run before a button press, because both actions read id. While id is empty, "sell"
	/// only closes the dialog and "eat" adds no energy.
	/// </summary>
	public void Set(string _id)
	{
		id = _id;
		image.SetSprite(id);
		txt_name.text = Langs.Instance.GetWord(id);
		txt_desc.text = Langs.Instance.GetWord(id + "_desc");

		core_sell.SetActive(false);
		core_sell_eat.SetActive(false);

		if(id.IndexOf("food") >= 0)
			core_sell_eat.SetActive(true);
		else
			core_sell.SetActive(true);
	}

	public override void ButtonPressByName (string btn_name)
	{
		base.ButtonPressByName (btn_name);

		Variables vars = Saver.Instance.vars;

		switch(btn_name)
		{
		case "btn_eat":
			if(vars.energy < vars.max_energy)
			{
				if(id.IndexOf("food") >= 0)
				{
					// An unlisted food id adds zero energy but still removes the item.
					int add_energy = 0;
					switch(id)
					{
					case "bag_item_food_1":
						add_energy = 1;
						break;
					case "bag_item_food_2":
						add_energy = 3;
						break;
					case "bag_item_food_3":
						add_energy = 5;
						break;
					}
					int extra_energy = 0;
					// Energy past max is refunded as food items. With energy 8 of 10 and food_3
					// (+5), the extra is 3, which gives one food_2. An extra of 5 gives one food_2
					// and two food_1.
					if(vars.energy + add_energy > vars.max_energy)
						extra_energy = vars.energy + add_energy - vars.max_energy;
					vars.ChangeEnergy(add_energy);

					Saver.Instance.vars.ChangeBagItem(id, -1);
					
					if(DialogHero.Instance)
						DialogHero.Instance.UpdateSlots();
					
					SoundManager.Instance.PlaySound("eat_apple");
					if(extra_energy > 0)
					{
						int bag_item_food_2_count = extra_energy / 3;
						int bag_item_food_1_count = extra_energy - bag_item_food_2_count * 3;
						if(bag_item_food_2_count > 0)
							Saver.Instance.vars.ChangeBagItem("bag_item_food_2", bag_item_food_2_count);
						if(bag_item_food_1_count > 0)
							Saver.Instance.vars.ChangeBagItem("bag_item_food_1", bag_item_food_1_count);
					}

					if(DialogHero.Instance)
						DialogHero.Instance.InitSlots();
				}
			}
			else
			{
				DialogInfo dInfo = DialogManager.Instance.ShowDialog<DialogInfo>("DialogInfo", true);
				if(dInfo)
					dInfo.SetText("info_not_hungry");
			}
			Close();
			break;
		case "btn_sell":
			if(id != string.Empty)
			{
				DialogConfirmation dConfirm = DialogManager.Instance.ShowDialog<DialogConfirmation>("DialogConfirmation", true);
				if(dConfirm)
				{
					// The confirmation dialog reads its kind and the item id from static fields,
					// which are set here after it is shown.
					DialogConfirmation.type = "conf_sell_item";
					DialogConfirmation.value = id;
				}
			}
			Close();
			break;
		}
	}
}
