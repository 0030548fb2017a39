/*
 * Shows the saved energy as a row of heart sprites, dimming hearts above the current energy and
 * popping the ones just gained. Update polls the saved variables each frame, redraws when energy
 * changes, and shows a refill countdown only while energy is below maximum and a delay is running.
 * BlinkLifes starts a short flash of all hearts, after which Draw restores their normal alpha.
 * Awake publishes the panel as a static Instance so other scripts can trigger the blink.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnergyPanel : ButtonListener {
	[SerializeField]
	private tk2dTextMesh txt_delay_add_energy;
	[SerializeField]
	private GameObject timer_panel;
	private float blink_timer = 0;
	[SerializeField]
	private List<tk2dSprite> lifes = new List<tk2dSprite>();
	private List<FxPopup> fx_popups = new List<FxPopup>();
	float blink_time = 0.75f;
	/// <summary>
	/// Starting at -1 makes the first Update always see a change; the difference is then
	/// vars.energy + 1, so every lit heart pops once.
	/// </summary>
	private int energy = -1;
	public static EnergyPanel Instance = null;
	void Awake(){
		Instance = this;
	}

	void Start () {
		for (int i=0;i<lifes.Count;i++){
			FxPopup fx_heart = lifes[i].gameObject.AddComponent<FxPopup>();
			fx_heart.Set(false, 0.5f, 0.1f, false);
			fx_popups.Add(fx_heart);
		}
	}

	public void Draw(){
		Draw (0);
	}

	public void Draw(int add_energy){
		Variables vars = Saver.Instance.vars;
		for (int i=0;i<lifes.Count && i<fx_popups.Count;i++){
			Color color =  lifes[i].color;
			// Heart i stands for energy unit i + 1. Example: energy 3, add_energy 2 lights hearts
			// 0 to 2, and only hearts 1 and 2 (units above 3 - 2) pop.
			if (i + 1 > vars.energy){
				color.a = 0.2f;
			}else{
				color.a = 1;
				if (i + 1 > vars.energy - add_energy){
					fx_popups[i].Play();
				}
			}
			lifes[i].color = color;
		}
	}

	void Update () {
		Variables vars = Saver.Instance.vars;
		if (energy != vars.energy){
			// d is negative when energy is spent, so no heart pops then.
			int d = vars.energy - energy;
			energy = vars.energy;
			Draw(d);
		}
		if (timer_panel && txt_delay_add_energy){
			if (vars.second_delay_add_energy > 0 && vars.energy < vars.max_energy){
				timer_panel.SetActive(true);
				txt_delay_add_energy.text = "+ " + Hud.TimeToString2(vars.second_delay_add_energy);
			}else{
				timer_panel.SetActive(false);
			}
		}
		if (blink_timer > 0){
			blink_timer += Time.deltaTime;
			float k = blink_timer / blink_time;
			if (k > 1){
				k = 1;
			}
			// k runs from 0 to 1 over blink_time, and sin² of 4πk has four peaks in that span, so
			// the hearts dim four times.
			float v = Mathf.Sin(k * Mathf.PI * 4);
			v *= v;
			for (int i=0;i <lifes.Count;i++){
				Color color =  lifes[i].color;
				if (v > 0.5f){
					color.a = 0.2f;
				}else{
					color.a = 1f;
				}
				lifes[i].color = color;
			}
			if (k >= 1){
				blink_timer = 0;
				// The plain Draw passes zero gained energy, so the final redraw only resets alpha
				// and pops nothing.
				Draw();
			}

		}
	}

	public void BlinkLifes(){
		// Any positive value starts the blink in Update; calling again mid-blink restarts it.
		blink_timer = 0.001f;
	}

	public override void ButtonPressByName (string btn_name)
	{
		base.ButtonPressByName (btn_name);
		switch (btn_name){
		case "btn_add":
			DialogManager.Instance.ShowDialog("DialogEnergyShop", true);
			break;
		}
	}
}
