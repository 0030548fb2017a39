/*
 * Opens or closes a chest and, after an optional delay, shows a random reward and adds it to the
 * saved variables. ShowReward only records the delay and raises a flag; Update counts the delay
 * down each frame and then calls ShowRandomReward once.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyReward : MonoBehaviour {
	
	[SerializeField]
	private FxPopup fx_reward_popup;
	
	[SerializeField]
	private GameObject chest_close;
	
	[SerializeField]
	private GameObject chest_open;
	
	public tk2dSprite sprite;

	/// <summary>
	/// Seconds left before the pending reward appears; read only while show is set.
	/// </summary>
	float delay;
	
	bool show;
	
	void Start()
	{
	} // Start

	
	public void OpenChest()
	{
		chest_close.SetActive(false);
		chest_open.SetActive(true);
		sprite.gameObject.SetActive(false);
	} // OpenChest
	
	public void CloseChest()
	{
		chest_close.SetActive(true);
		chest_open.SetActive(false);
		sprite.gameObject.SetActive(false);
	} // CloseChest

	public void ShowReward()
	{
		ShowReward(0.0f);
	}

	public void ShowReward(float _delay)
	{
		delay = _delay;
		show = true;
	}
	
	/// <summary>
	/// Picks one of eleven ids, each with chance 1/11, shows its sprite with the popup effect and
	/// hides both chest states. A diamond adds count diamonds and doubles the sprite scale; a food
	/// or jewel adds one bag item.
	/// </summary>
	void ShowRandomReward()
	{
        string r = string.Empty;
		int count = 1;

		List<string> list = new List<string>();
        list.Add("diamond");

        list.Add("jewel_1");
        list.Add("jewel_2");
        list.Add("jewel_3");
        list.Add("jewel_4");
        list.Add("jewel_5");
        list.Add("jewel_6");
        list.Add("jewel_7");

		list.Add("bag_item_food_1");
		list.Add("bag_item_food_2");
		list.Add("bag_item_food_3");
        r = list[Random.Range(0, list.Count)];

		sprite.SetSprite(r);
		fx_reward_popup.Play();
		
		chest_close.SetActive(false);
		chest_open.SetActive(false);
		sprite.gameObject.SetActive(true);

        switch (r) {
			case "diamond": Saver.Instance.vars.diamonds += count; sprite.transform.localScale = Vector3.one * 2.0f; break;
			case "bag_item_food_1":
			case "bag_item_food_2":
			case "bag_item_food_3":
				Saver.Instance.vars.ChangeBagItem(r, 1); break;
        }

        if (r.IndexOf("jewel") >= 0) {
            Saver.Instance.vars.ChangeBagItem(r, 1);
        }

	} // ShowRandomReward
	
	/// <summary>
	/// With a delay of 0.5, frames subtract deltaTime until it is at or below zero; the reward
	/// appears on the next frame and the flag clears, so it fires only once per ShowReward.
	/// </summary>
	void Update()
	{
		if (show) {
			if (delay > 0) {
				delay -= Time.deltaTime;
			}
			else {
				ShowRandomReward();
				show = false;
			}
		}
	} // Update
	
} // DailyReward
