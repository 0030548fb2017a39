/*
 * Level-up reward dialog. Set shows the new experience level and calls Unlocking. For levels 2 to
 * 9, Unlocking turns on a feature or bonus flag, may add bag items, and sets which tutorial the
 * map shows. Other levels move the star and reward panel to lock anchors and hide the unlock
 * panel. Each Show grants one diamond and, on Kongregate, adds scores. A click hides the dialog,
 * and each update swings the glow.
 */
using UnityEngine;

public class DialogLevelUp : DialogBase
{
	[SerializeField] private tk2dSprite glow;
	[SerializeField] private tk2dTextMesh txt_exp_level;
	[SerializeField] private GameObject exp_star;
	[SerializeField] private Transform exp_star_lock_pos;
	[SerializeField] private GameObject reward_panel;
	[SerializeField] private Transform reward_panel_lock_pos;
	[SerializeField] private GameObject unlock_panel;
	[SerializeField] private Transform unlock_object_pos;
	[SerializeField] private tk2dSprite image_unlock_object;
	[SerializeField] private tk2dTextMesh txt_unlock_object;

	private float glow_timer;

	public void Set(int exp_level)
	{
		txt_exp_level.text = exp_level.ToString();

		// Without an unlock, the star and reward panel move to their lock anchors and the unlock
		// panel is hidden.
		if(!Unlocking(exp_level))
		{
			exp_star.transform.position = exp_star_lock_pos.position;
			reward_panel.transform.position = reward_panel_lock_pos.position;
			unlock_panel.SetActive(false);
		}
	}

	/// <summary>
	/// Levels 2 to 5 set GlobalMap.tut_id_for_show and use its localized text, and level 2 also
	/// adds one food_3. Levels 6 to 9 grant three of the bonus item and use the bonus id for both
	/// sprite and text.
	/// </summary>
	public bool Unlocking(int exp_level)
	{
		bool is_unlocking = true;
		Variables vars = Saver.Instance.vars;
		string bonus_id = string.Empty;

		switch(exp_level)
		{
		case 2:
			vars.have_inventory = true;
			GlobalMap.tut_id_for_show = "tut_inventory";
			image_unlock_object.SetSprite("btn_bag");
			txt_unlock_object.text = Langs.Instance.GetWord(GlobalMap.tut_id_for_show);
			vars.ChangeBagItem("bag_item_food_3", 1);
			break;
		case 3:
			GlobalMap.tut_id_for_show = "tut_shop";
			vars.have_shop = true;
			image_unlock_object.SetSprite("Trader");
			txt_unlock_object.text = Langs.Instance.GetWord(GlobalMap.tut_id_for_show);
			break;
		case 4:
			vars.have_quests = true;
			GlobalMap.tut_id_for_show = "tut_quests";
			image_unlock_object.SetSprite("icon_quest");
			txt_unlock_object.text = Langs.Instance.GetWord(GlobalMap.tut_id_for_show);
			break;
		case 5:
			GlobalMap.tut_id_for_show = "tut_treasury";
			vars.have_treasury = true;
			image_unlock_object.SetSprite("jewel_1");
			txt_unlock_object.text = Langs.Instance.GetWord(GlobalMap.tut_id_for_show);
			break;
		case 6:
			bonus_id = "bonus_extra_coin";
			vars.have_bonus_extra_coin = true;
			image_unlock_object.SetSprite(bonus_id);
			vars.ChangeBagItem(bonus_id, 3);
			txt_unlock_object.text = Langs.Instance.GetWord(bonus_id);
			break;
		case 7:
			bonus_id = "bonus_extra_scroll_fire";
			vars.have_bonus_extra_scroll_fire = true;
			image_unlock_object.SetSprite(bonus_id);
			txt_unlock_object.text = Langs.Instance.GetWord(bonus_id);
			vars.ChangeBagItem(bonus_id, 3);
			break;
		case 8:
			bonus_id = "bonus_extra_key";
			vars.have_bonus_extra_key = true;
			image_unlock_object.SetSprite(bonus_id);
			txt_unlock_object.text = Langs.Instance.GetWord(bonus_id);
			vars.ChangeBagItem(bonus_id, 3);
			break;
		case 9:
			bonus_id = "bonus_extra_life";
			vars.have_bonus_extra_life = true;
			image_unlock_object.SetSprite(bonus_id);
			txt_unlock_object.text = Langs.Instance.GetWord(bonus_id);
			vars.ChangeBagItem(bonus_id, 3);
			break;
		default:
			is_unlocking = false;
			break;
		}

		// Unlocked icons are scaled to 0.6. The quest icon, recognised through the static tut id,
		// is scaled to 1.1 instead.
		if(is_unlocking)
			image_unlock_object.transform.localScale = Vector3.one * 0.6f;

		if(GlobalMap.tut_id_for_show == "tut_quests")
			image_unlock_object.transform.localScale = Vector3.one * 1.1f;

		return is_unlocking;
	}

	public override void Show ()
	{
		base.Show ();
		// Each Show adds one diamond, so showing the dialog twice grants two.
		Saver.Instance.vars.diamonds++;
		if(GlobalGame.is_kongregate)
			Kongregate.instance.AddScores(Info.add_scores_by_level_up);
	}

	/// <summary>
	/// Unity calls this on a click over this object's collider, so any click on it hides the
	/// dialog.
	/// </summary>
	private void OnMouseDown()
	{
		DialogManager.Instance.HideDialog(this);
	}

	protected override void UpdateDialog ()
	{
		base.UpdateDialog();
		glow_timer += Time.deltaTime;
		// The angle is sin(0.5·t)·15. It swings between -15 and 15 degrees with a period of 4π,
		// about 12.6 seconds.
		glow.transform.eulerAngles = new Vector3(0, 0, Mathf.Sin(glow_timer * 0.5f) * 15.0f);
	}
}
