/*
 * Offers a level restart. On start it shows the pending jewel costs, and it spends energy or opens
 * the energy shop when restart is pressed.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogRestartLevel : DialogBase
{
	[SerializeField] Transform jewels_pos;

	void Start ()
	{
		GameObject go = Level.Instance.CreateGameObject("JewelsPanel", jewels_pos.position);
		JewelsPanel jp = null;
		if(go)
		{
			jp = go.GetComponent<JewelsPanel>();
		}
		
		if(jp)
		{
			jp.transform.parent = jewels_pos;
			List<string> jewels = new List<string>();
			// The energy icon is listed as a cost only when energy was not already taken before
			// the level started.
			if(!GlobalGame.take_energy_before_play_level)
			{
				jewels.Add("icon_energy");
			}
			Variables v = Saver.Instance.vars;
			for(int i = 0; i < v.level_jewels.Count; i ++)
			{
				jewels.Add(v.level_jewels[i]);
			}
			jp.Set(jewels);
			jp.Shake();
		}
	}

	public override void ButtonPressByName (string btn_name)
	{
		base.ButtonPressByName (btn_name);

		switch(btn_name)
		{
		case "btn_restart":
			if(GlobalGame.take_energy_before_play_level)
			{
				// In this mode energy was paid up front, so only the collected level jewels are
				// cleared before restarting.
				Saver.Instance.vars.level_jewels.Clear();
				Level.Instance.Restart();
			}
			else
			{
				if(Saver.Instance.vars.energy > 0)
				{
					Saver.Instance.vars.ChangeEnergy(-1);
					Level.Instance.Restart();
				}
				else
				{
					// With no energy left, the energy shop opens and the level is not restarted.
					DialogManager.Instance.ShowDialog("DialogEnergyShop");
				}
			}
			break;
		}
	}
}
