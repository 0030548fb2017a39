/*
 * A shop row that shows an item's image, name, description and price from Info and buys it on
 * btn_buy. Ids with "bonus" but not "bonus_extra" go to the hud, which holds at most three items.
 * Ids with "bag_item" or "bonus_extra" go to the bag, limited by DialogHero.max_slot_count. Both
 * kinds cost diamonds.
 */
using UnityEngine;

public class MarketSlot : ButtonListener {
	[SerializeField]
	private tk2dSprite item_image;
	[SerializeField]
	private tk2dTextMesh lbl_name;
	[SerializeField]
	private tk2dTextMesh lbl_desc;
	[SerializeField]
	private tk2dTextMesh txt_price;
	public string item_id;
	private int price;

	void Start () {
		Set(item_id);
	}

	public void Set(string id){
		item_id = id;
		item_image.SetSprite(item_id);
		lbl_name.text = Info.GetBagItemName(item_id);
		lbl_desc.text = Info.GetBagItemDesc(item_id);
		price = Info.GetBagItemPrice(item_id);
		txt_price.text = price.ToString();
	}

	private void Buy(){
		Variables vars = Saver.Instance.vars;
		// A failed check does nothing: no diamonds taken and no message.
		if (item_id.IndexOf("bonus") >= 0 && item_id.IndexOf("bonus_extra") < 0 && 
		    Saver.Instance.vars.diamonds >= price &&
		    Hud.Items.Count < 3){
			vars.diamonds -= price;
			Hud.Instance.AddItem(item_id);
			Level.PlaySound("Coin");
		}
		if ((item_id.IndexOf("bag_item") >= 0 || item_id.IndexOf("bonus_extra") >= 0) && 
		    vars.diamonds >= price &&
		    vars.bag_items.Count + 1 <= DialogHero.max_slot_count){
			vars.diamonds -= price;
			vars.ChangeBagItem(item_id, 1);
			Level.PlaySound("Coin");
			// Обработка квеста на покупку 10-ти предметов
			vars.QuestAddCount(Info.quest_to_buy_10_bag_items, 1);
		}
	}

	public override void ButtonPressByName (string btn_name)
	{
		base.ButtonPressByName (btn_name);
		switch (btn_name){
		case "btn_buy":
			Buy();
			break;
		}
	}
}
