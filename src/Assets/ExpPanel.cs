/*
 * Animates the experience bar and level number. Set loads the current exp and level.
 * StartAddingExp caps a gain at the level limit and keeps the overflow, and Update eases exp
 * toward the target. When the bar is full, StopAddingExp raises the level, spawns stars, opens the
 * level-up dialog and then starts a new animation with the overflow. A level-up also pulses the
 * level icon's scale. A positive adding_delay holds the animation back until it runs out.
 */
using UnityEngine;

public class ExpPanel : MonoBehaviour {
	[SerializeField]
	private tk2dTextMesh txt_exp;
	[SerializeField]
	private tk2dTextMesh txt_exp_lvl;
	[SerializeField]
	private tk2dSlicedSprite bar_exp;
	[SerializeField]
	private tk2dSlicedSprite bar_dark_exp;
	[SerializeField]
	private GameObject exp_lvl;
	[SerializeField]
	private Transform start_add_exp;
	[SerializeField]
	private Transform finish_add_exp;

	private float exp = 0;
	private float max_exp = 0;
	private int lvl_exp = 1;
	
	private float add_exp = 0;
	private float adding_time = 0.2f; // время анимации бара опыта
	private float adding_timer = 0;
	private float adding_value = 0;
	private float level_up_time = 0.5f;
	private float level_up_timer = 0;
	private float add_exp_time = 1f;
	private float adding_memory = 0;
	private float adding_start_exp = 0;
	[HideInInspector]
	public float adding_delay = 0; // пауза перед анимацией опыта

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		UpdateAddingExp();
		UpdateLevelUp();
		UpdateAddExpTxt();
	}
	
	public void Set(int _exp, int _exp_level){
		this.exp = _exp;
		max_exp = Saver.Instance.vars.max_exp;
		this.lvl_exp = _exp_level;
		DrawExpBar(exp / max_exp);
	}

	// отдаем какое количество опыта добавить
	public void StartAddingExp(float _adding_value){
		adding_memory = 0;
		// Example: exp 90, max 100, gain 25 gives memory 15 and value 10; the bar fills, the level
		// rises, exp resets to 0, and the remaining 15 are animated next.
		if (exp + _adding_value > max_exp){
			adding_memory = (exp + _adding_value) - max_exp; // остаток
			_adding_value -= adding_memory; 
		}
		adding_start_exp = exp;
		adding_value = _adding_value;
		adding_timer = 0;
		// A zero or negative gain skips the animation, but still levels up if exp already sits at
		// the maximum.
		if (adding_value <= 0){
			StopAddingExp();
		}
	}

	private void StopAddingExp(){
		if (exp >= max_exp){ // если уровень готов, поднимае уровеннь
			exp = 0;
			lvl_exp ++;
			// A tiny positive value is enough to start UpdateLevelUp's pulse.
			level_up_timer = 0.001f;
			Vector3 pos = exp_lvl.transform.position;
			pos.z --;
			Level.Instance.CreateGameObject("FxStars", pos);
			DialogBase dlg = DialogManager.Instance.ShowDialog("DialogLevelUp", true);
			DialogLevelUp dlgLevelUp = null;
			if (dlg){
				dlgLevelUp = dlg.GetComponent<DialogLevelUp>();
			}
			if (dlgLevelUp){
				dlgLevelUp.Set(lvl_exp);
			}
		}
		adding_value = 0;
		if (adding_memory > 0){
			// The overflow may itself exceed a full level, in which case StartAddingExp splits it
			// again.
			StartAddingExp(adding_memory);
		}
	}

	private void DrawExpBar(float k){
		Vector2 dims = bar_exp.dimensions;
		// Width goes from 20 when empty to 303 when full.
		dims.x = 20 + 283 * k;
		bar_exp.dimensions = dims;
		txt_exp.text = Mathf.Floor(exp).ToString() + " / " + max_exp.ToString();
		txt_exp_lvl.text = lvl_exp.ToString();
	}

	private void UpdateAddingExp(){
		if (adding_delay > 0){
			adding_delay -= Time.deltaTime;
			return; // пауза перед анимацией
		}
		if (adding_value > 0){
			// Dividing by adding_value stretches the duration to adding_time * adding_value / 10
			// seconds: a gain of 10 takes 0.2 s, a gain of 50 takes 1 s.
			adding_timer += Time.deltaTime / adding_value * 10f;
			float k = adding_timer / adding_time;
			if (k > 1){
				k = 1;
			}
			exp = adding_start_exp + adding_value * Easing.easeOutCubic(k, 0, 1, 1);

			if (k >= 1){
				StopAddingExp();
			}
		}
		DrawExpBar(exp / max_exp);
	}

	private void UpdateLevelUp(){ // Лвл-ап картинки
		if (level_up_timer > 0){
			level_up_timer += Time.deltaTime;
			float k = level_up_timer / level_up_time;
			if (k > 1){
				k = 1;
			}
			float v = Mathf.Sin(k * Mathf.PI);
			// Scale rises from 2 to 2.5 at the midpoint and returns to 2.
			exp_lvl.transform.localScale = Vector3.one * 2 + Vector3.one * v * 0.5f;

			if (k >= 1){
				level_up_timer = 0;
			}
		}
	}

	private void UpdateAddExpTxt(){
		if (adding_delay > 0){
			adding_delay -= Time.deltaTime;
			return; // пауза перед анимацией
		}
	}
}
