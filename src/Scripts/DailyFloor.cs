/*
 * Lays out a centred row of daily reward prefabs under reward_pos and runs two alpha tweens, one
 * for the fade sprite and one for the day label. SetFade and SetTxtDayN arm a tween by storing
 * start, end and duration and resetting its timer. Update advances each armed tween every frame
 * and disarms it by zeroing its duration once it finishes. Show, open and close calls are passed
 * to each created reward in turn.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyFloor : MonoBehaviour {
	
	[SerializeField]
	private tk2dSprite fade;
	
	[SerializeField]
	private tk2dTextMesh txt_day_n;

	[SerializeField]
	private GameObject reward_pos;

	[SerializeField]
	private GameObject pref_daily_reward;

	public GameObject hero_pos;

	float fade_start;
	float fade_finish;
	float fade_timer;
	float fade_time;
	
	float txt_start;
	float txt_finish;
	float txt_timer;
	float txt_time;

	List<DailyReward> rewards = new List<DailyReward>();

	public void CreateDailyRewards(int count) {
		float width = 30; // width of element
		
		for (int i = 0; i < count; i++) {
			// Centres the row on zero: with count 3 and width 30, x comes out as -30, 0 and 30.
			float x = 0 + i * width - count * width / 2 + width / 2; // i * width - c * width / 2
			float y = 0;
			GameObject new_object = Instantiate(pref_daily_reward, new Vector3(x, y, 0.0f), Quaternion.identity) as GameObject;
			DailyReward dr = null;
			if (new_object) {
				dr = new_object.GetComponent<DailyReward>();
			}
			if (dr) {
                dr.transform.SetParent(reward_pos.transform);
                // The position is set again after parenting so the offset is relative to
                // reward_pos.
                dr.transform.localPosition = new Vector3(x, y);
				rewards.Add(dr);
			}
		}
	} // CreateDailyRewards
	
	public void ShowRewards(float delay) {
		for (int i = 0; i < rewards.Count; i++) {
			// Each reward starts 0.2 seconds after the one before it.
			rewards[i].ShowReward(delay + i * 0.2f);
		}
	} // ShowRewards

	public void SetFade(float st, float fn, float tm)
	{
		fade_start = st;
		fade_finish = fn;
		fade_time = tm;
		fade_timer = 0;
	}
	
	public void SetTxtDayN(float st, float fn, float tm, string txt)
	{
		txt_day_n.text = "Day " + txt;
		txt_start = st;
		txt_finish = fn;
		txt_time = tm;
		txt_timer = 0;
	} // SetTxtDayN
	
	
	public void OpenAllChests() {
		for (int i = 0; i < rewards.Count; i++) {
			rewards[i].OpenChest();	
		}
	} // OpenAllChests
	
	public void CloseAllChests() {
		for (int i = 0; i < rewards.Count; i++) {
			rewards[i].CloseChest();
		}
	} // CloseAllChests
	
	void UpdateFade()
	{
		// A duration of zero or less means no fade is running.
		if (fade_time <= 0)
		{
			return;
		}
		fade_timer += Time.deltaTime;
		float t = fade_timer / fade_time;
		if (t > 1) { t = 1; }
		// Linear alpha: start 0 and finish 1 over 2 seconds gives 0.5 after 1 second.
		float value = fade_start + (fade_finish - fade_start) * t;
		Color c = fade.color;
		c.a = value;
		fade.color = c;
		
		if (t >= 1.0f) {
			// Zeroing the duration stops further updates until the next SetFade call.
			fade_time = 0;
		}
	} // UpdateFade

	void UpdateTxtDayN() {
		// A duration of zero or less means no label tween is running.
		if (txt_time <= 0)
		{
			return;
		}
		txt_timer += Time.deltaTime;
		float t = txt_timer / txt_time;
		if (t > 1) { t = 1; }
		float value = txt_start + (txt_finish - txt_start) * t;
		Color c = txt_day_n.color;
		c.a = value;
		txt_day_n.color = c;
		
		if (t >= 1.0f) {
			txt_time = 0;
		}
	} // UpdateTxtDayN
	
	void Update() {
		UpdateFade();
		UpdateTxtDayN();	
	} // Update

} // DailyFloor
