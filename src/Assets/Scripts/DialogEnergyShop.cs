/*
 * Sells energy for diamonds. On show, it starts each popup effect with a staggered argument and
 * redraws the energy panel. Each slot button then spends diamonds from the saved variables to add
 * energy, and the diamond shop opens when the balance is too low.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogEnergyShop : DialogBase
{
	[SerializeField] private EnergyPanel energy_panel;
	[SerializeField] private List<FxPopup> fx_popups = new List<FxPopup>();

	protected override void FinishShow ()
	{
		base.FinishShow ();
		for(int i = 0; i < fx_popups.Count; i++)
		{
			// The argument grows by 0.1 per index, so three popups get 0, 0.1 and 0.2.
			fx_popups[i].Play(0.1f*i);
		}
		energy_panel.Draw();
	}

	public override void ButtonPressByName (string btn_name)
	{
		base.ButtonPressByName (btn_name);

		switch(btn_name)
		{
		case "btn_slot_1":
			BuyEnergy(1, 1);
			break;
		case "btn_slot_2":
			BuyEnergy(2, 3);
			break;
		case "btn_slot_3":
			BuyEnergy(3, 5);
			break;
		case "btn_diamond_shop":
			DialogManager.Instance.ShowDialog("DialogDiamondShop", true);
			break;
		case "btn_close":
			Close();
			break;
		}
	}

	/// <summary>
	/// The slot buttons pass price and amount pairs of 1 for 1, 2 for 3 and 3 for 5. No diamonds
	/// are taken when energy is already at max. Close runs one second later through Invoke whenever
	/// energy is at or past max.
	/// </summary>
	private void BuyEnergy(int price, int add)
	{
		Variables vars = Saver.Instance.vars;

		if(vars.diamonds >= price)
		{
			if(vars.energy < vars.max_energy)
			{			
				SoundManager.Instance.PlaySound("buy");
				SoundManager.Instance.PlaySound("eat_apple");
				vars.diamonds -= price;

				vars.ChangeEnergy(add);

				if(vars.energy >= vars.max_energy)
					Invoke("Close", 1);
			}
			else 
			{
				vars.ChangeEnergy(0);
				Invoke("Close", 1);
			}
		}
		else
			DialogManager.Instance.ShowDialog("DialogDiamondShop", true);
	}
}
