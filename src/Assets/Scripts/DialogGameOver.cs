/*
 * Builds the game-over screen from the saved variables and the level state. Show picks the restart
 * button, compacts the layout when no jewels were collected, shows the reason with its matching
 * bonus button, and fills a jewels panel. FinishShow then adds a resource panel, which Hide
 * deactivates. Each button spends energy or diamonds before asking Level to quit, restart or
 * resume, and opens a shop when the balance is short.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DialogGameOver : DialogBase
{
	[SerializeField] private Transform energy_panel_pos;
	[SerializeField] private Transform jewels_pos;
	[SerializeField] private GameObject jewels;
	[SerializeField] private GameObject buttons;
	[SerializeField] private GameObject core;
	[SerializeField] private tk2dSlicedSprite fon;
	[SerializeField] private ButtonBase btn_steps;
	[SerializeField] private ButtonBase btn_respawn;
	[SerializeField] private ButtonBase btn_restart;
	[SerializeField] private ButtonBase btn_restart_without_price;
	[SerializeField] private tk2dBaseSprite fon_btn_steps;
	[SerializeField] private tk2dBaseSprite fon_btn_respawn;
	[SerializeField] private tk2dTextMesh txt_reason;
	[SerializeField] private tk2dSprite image_reason;
	[SerializeField] private tk2dTextMesh txt_price_respawn;
	[SerializeField] private tk2dTextMesh txt_price_steps;

	private ResPanel res_panel;

	/// <summary>
	/// Prices are read once at start, so the labels keep the Info values from that moment.
	/// </summary>
	private void Start()
	{
		txt_price_respawn.text = Info.bonus_extra_respawn_price.ToString();
		txt_price_steps.text = Info.bonus_extra_steps_price.ToString();
	}

	public override void Show ()
	{
		base.Show ();

		Variables vars = Saver.Instance.vars;
		// btn_restart takes one energy, so when energy is taken before play, only the no-price
		// button is shown.
		if(GlobalGame.take_energy_before_play_level)
		{
			btn_restart.gameObject.SetActive(false);
			btn_restart_without_price.gameObject.SetActive(true);
		}
		else
		{
			btn_restart.gameObject.SetActive(true);
			btn_restart_without_price.gameObject.SetActive(false);
		}

		// When no jewels were collected, fixed local y values of 133, 34 and -70 and a background
		// height of 506 replace the layout that holds the jewels row, which is hidden.
		if(vars.level_jewels.Count <= 0)
		{
			Vector3 pos = buttons.transform.localPosition;
			pos.y = 133;
			buttons.transform.localPosition = pos;

			Vector2 dim = fon.dimensions;
			dim.y = 506;
			fon.dimensions = dim;

			pos = fon.transform.localPosition;
			pos.y = 34;
			fon.transform.localPosition = pos;

			pos = core.transform.localPosition;
			pos.y = -70;
			core.transform.localPosition = pos;

			jewels.gameObject.SetActive(false);
		}

		// A non-empty reason hides both bonus buttons and re-enables only the match: "steps" shows
		// extra steps and "lifes" shows respawn, while any other reason leaves both hidden.
		// Clearing the reason means a later Show with no new reason leaves the buttons as they
		// were.
		if(Level.Instance.game_over_reason != string.Empty)
		{
			btn_steps.gameObject.SetActive(false);
			btn_respawn.gameObject.SetActive(false);

			switch(Level.Instance.game_over_reason)
			{
			case "steps":
				image_reason.SetSprite("Door");
				image_reason.transform.localScale = Vector3.one * 1.2f;
				txt_reason.text = Langs.Instance.GetWord("game_over_reason_steps");
				btn_steps.gameObject.SetActive(true);
				break;
			case "lifes":
				image_reason.SetSprite("Cross");
				txt_reason.text = Langs.Instance.GetWord("game_over_reason_lifes");
				btn_respawn.gameObject.SetActive(true);
				break;
			}
			Level.Instance.game_over_reason = string.Empty;
		}

		GameObject gObj = Level.Instance.CreateGameObject("JewelsPanel", jewels_pos.position);
		JewelsPanel panel_jewels = null;
		if(gObj) 
			panel_jewels = gObj.GetComponent<JewelsPanel>();
		if(panel_jewels)
		{
			panel_jewels.transform.parent = jewels_pos;

			List<string> ids = new List<string>();
			for(int i = 0; i < vars.level_jewels.Count; i++)
				ids.Add(vars.level_jewels[i]);
			panel_jewels.Set(ids);
			panel_jewels.Shake();
		}
		if(Saver.Instance.vars.diamonds <= 0)
		{
			fon_btn_steps.color = new Color(1f, 1f, 1f);
			fon_btn_respawn.color = new Color(1f, 1f, 1f);
		}
	}

	protected override void FinishShow ()
	{
		base.FinishShow ();
		
		ShowResPanel();
	}

	public override void Hide ()
	{
		base.Hide ();
		if(res_panel)
			res_panel.gameObject.SetActive(false);
	}

	private void ShowResPanel()
	{
		// The local position is set again after SetParent, because SetParent keeps the world
		// position by default.
		GameObject gObj = Level.Instance.CreateGameObject("ResPanel", energy_panel_pos.localPosition);
		if(gObj)
		{
			res_panel = gObj.GetComponent<ResPanel>();
			gObj.transform.SetParent(gameObject.transform);
			gObj.transform.localPosition = energy_panel_pos.localPosition;
		}
	}

	public override void ButtonPressByName (string btn_name)
	{
		base.ButtonPressByName (btn_name);
		switch(btn_name)
		{
		// Quitting costs one energy only when energy was not taken before the level.
		case "btn_levels":
			if(!GlobalGame.take_energy_before_play_level)
				Saver.Instance.vars.ChangeEnergy(-1);
			Level.Instance.QuitToLevels();
			break;
		// With zero energy, the energy shop opens instead of a restart.
		case "btn_restart":
			if(Saver.Instance.vars.energy > 0)
			{
				Saver.Instance.vars.ChangeEnergy(-1);
				Level.Instance.Restart();
			}
			else 
				DialogManager.Instance.ShowDialog("DialogEnergyShop", true);
			break;
		case "btn_restart_without_price":
			Level.Instance.Restart();
			break;
		// Each bonus deducts its Info price, records the purchase and resumes the level with that
		// bonus. A short balance opens the diamond shop instead. price is declared here and reused
		// by the respawn case, which shares the switch scope.
		case "btn_steps":
			int price = Info.bonus_extra_steps_price;
			if(Saver.Instance.vars.diamonds >= price)
			{
				Saver.Instance.vars.diamonds -= price;
				StatisticManager.BuyBonus("bonus_extra_steps");
				Level.Instance.Return("bonus_extra_steps");
			}
			else 
				DialogManager.Instance.ShowDialog("DialogDiamondShop", true);
			break;
		case "btn_respawn":
			price = Info.bonus_extra_respawn_price;
			if(Saver.Instance.vars.diamonds >= price)
			{
				Saver.Instance.vars.diamonds -= price;
				StatisticManager.BuyBonus("bonus_extra_respawn");
				Level.Instance.Return("bonus_extra_respawn");
			}
			else 
				DialogManager.Instance.ShowDialog("DialogDiamondShop", true);
			break;
		}
	}
}
