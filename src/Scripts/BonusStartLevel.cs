/*
 * Shows one bonus item from the saved bag before a level and lets the player mark it for use or
 * buy more with diamonds. Set reads the saved count and starts unselected. Toggling use moves one
 * unit between the shown count and the selection without touching the saved bag, while buying
 * spends diamonds and writes to the bag at once.
 */
using UnityEngine;

public class BonusStartLevel : ButtonListener {

    private string id = string.Empty;

    /// <summary>
    /// Diamond cost of one unit bought in Add.
    /// </summary>
    private int price = 1;

    [SerializeField]
    private tk2dSprite item;

    [SerializeField]
    private tk2dTextMesh txt_count;

    [SerializeField]
    private GameObject select;

    [SerializeField]
    private FxPopup fx_count;
	
    private bool use;

    private int count;
	
	// default is false - !use
	public void Set(string _id) {
		Variables vars = Saver.Instance.vars;
		id = _id;
		count = vars.GetBagItemCount(id);
		txt_count.text = count.ToString();
		Use(false);
		item.SetSprite(id);
	} // Set

	public bool GetUse() {
		return use;
	} // GetUse

    public string GetId() {
        return id;
    }

	/// <summary>
	/// Selected items are drawn fully opaque and unselected ones at 30% alpha.
	/// </summary>
	private void Use(bool _use) {
		use = _use;
		Color c = item.color;
		if (use) {
			c.a = 1.0f;
		}
		else {
			c.a = 0.3f;
		}
		item.color = c;
	} // Use

    private void Add() {
        
        if (Saver.Instance.vars.diamonds >= price) {
            Saver.Instance.vars.diamonds -= price;
            // The bag and the shown count both grow by one, so a selected unit stays reserved.
            Saver.Instance.vars.ChangeBagItem(id, 1);
            count++;
            txt_count.text = count.ToString();
            fx_count.Play();
            StatisticManager.BuyBonus(id);
        }
        else { 
            // show dialog find diamone
			DialogManager.Instance.ShowDialog("DialogDiamondShop", true);
        }
    }

    public override void ButtonPressByName(string btn_name) {
        base.ButtonPressByName(btn_name);
        switch (btn_name) {
            case "btn_use":
                // Selecting takes a unit from the shown count and deselecting returns it, so while
                // selected the shown count is one below the bag count; with zero left and nothing
                // selected, a press does nothing.
                if (!use && count > 0) {
                    Use(true);
                    count--;
                }
                else if (use) {
                    Use(false);
                    count++;
                }
                txt_count.text = count.ToString();
                break;
            case "btn_add":
                Add();
                break;
        }

    } // ButtonPressByName

} // BonusStartLevel
