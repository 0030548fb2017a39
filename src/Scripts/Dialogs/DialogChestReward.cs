/*
 * Shows a reward chest dialog that picks its prize when shown but grants it only when the player
 * opens the chest. Show chooses the reward id and puts it on the hidden reward sprite. The open
 * button routes to OpenChest, which adds one of that item to the bag, swaps the chest sprites and
 * starts FlyingReward. FlyingReward animates the sprite out and then closes the dialog half a
 * second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DialogChestReward : DialogBase {

    [SerializeField]
    private tk2dSprite chest_close;
    [SerializeField]
    private tk2dSprite chest_open;

    [SerializeField]
    private tk2dSprite image_reward;

    [SerializeField]
    private ParticleSystem fx_particles;

    [SerializeField]
    private GameObject btn_open;

    /// <summary>
    /// Guards OpenChest so repeated presses grant the reward only once.
    /// </summary>
    private bool is_opened = false;

    private string reward = string.Empty;

    public override void Show()
    {
        base.Show();
        Variables vars = Saver.Instance.vars;

        image_reward.gameObject.SetActive(false);

        // A level with help text, or a bag already holding enough food, gets a jewel instead of
        // the chance roll.
        bool with_help = false;
        if (Level.Instance != null && Level.Instance.current_info_level != null && Level.Instance.current_info_level.level_help != string.Empty) {
            with_help = true;
        }

        // Food is weighted per item, e.g. two food_2 items count 2 * Info.food_2 toward the cap.
        int food_count = 0;
        food_count += vars.GetBagItemCount("bag_item_food_1") * Info.food_1;
        food_count += vars.GetBagItemCount("bag_item_food_2") * Info.food_2;
        food_count += vars.GetBagItemCount("bag_item_food_3") * Info.food_3;

        if (with_help || food_count >= Info.max_food_for_chest_reward)
        {
            reward = DialogCollections.GetJewelForPutDown();
        }
        else
        {
            // These are cumulative thresholds on a roll of 1..100: 1-31 gives food_1, 32-52
            // food_2, 53-64 food_3 and 65-100 a jewel, so a roll of 60 gives food_3.
            int food_1_chance = 31;
            int food_2_chance = food_1_chance + 21;
            int food_3_chance = food_2_chance + 12;
            int jewel_chance = food_3_chance + 36;

            int rnd = UnityEngine.Random.Range(1, 101);
            if (rnd <= food_1_chance)
            {
                reward = "bag_item_food_1";
            }
            else
            if (rnd <= food_2_chance)
            {
                reward = "bag_item_food_2";
            }
            else
                if (rnd <= food_3_chance)
                {
                    reward = "bag_item_food_3";
                }
                else
                    if (rnd <= jewel_chance)
                    {
                        reward = DialogCollections.GetJewelForPutDown();
                    }
        }

        if (reward == string.Empty)
        {
            reward = "bag_item_food_1";
        }

        image_reward.SetSprite(reward);
    }

    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);
        switch (btn_name)
        {
            case "btn_open":
                OpenChest();
                break;
        }
    }

    private void OpenChest() {
        if (is_opened) return;
        is_opened = true;
        fx_particles.enableEmission = false;

        btn_open.SetActive(false);
        Level.PlaySound("Door");
        Level.PlaySound("Beads");
        Saver.Instance.vars.ChangeBagItem(reward, 1);

        chest_close.gameObject.SetActive(false);
        chest_open.gameObject.SetActive(true);

        StartCoroutine(FlyingReward());
    }

    private IEnumerator FlyingReward()
    {
        float timer = 0;
        float time = 1;

        // The sprite's laid-out position is the end point. It starts from the closed chest's
        // position but keeps the end point's depth, so only x and y move.
        Vector3 finish = image_reward.transform.localPosition;
        Vector3 start = chest_close.transform.localPosition;
        start.z = finish.z;

        image_reward.transform.localPosition = finish;
        image_reward.gameObject.SetActive(true);

        while (timer < time)
        {
            timer += Time.deltaTime;
            // The sprite eases out exponentially toward the finish and fades in over the first
            // tenth of the second, e.g. at 0.05 s its alpha is 0.5.
            float alpha = Mathf.Min(timer / time, 1);
            float move = Easing.EaseOutExpo(alpha, 0, 1, 1);
            image_reward.transform.localPosition = start + (finish - start) * move;

            float color_alpha = 1;
            if (alpha <= 0.1f)
            {
                color_alpha = alpha / 0.1f;
            }
            Color c = image_reward.color;
            c.a = color_alpha;
            image_reward.color = c;

            yield return null;
        }

        Invoke("Close", 0.5f);
    }
}
