/*
 * Test panel whose buttons edit the saved Variables from Saver directly, then rebuild or refresh
 * the global map so each change shows at once. Its buttons unlock levels, wipe the save, add
 * diamonds or energy, force the daily reward, raise the experience level and switch language.
 */
using UnityEngine;

public class DialogChits : DialogBase {
    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);
        Variables vars = Saver.Instance.vars;
        switch (btn_name)
        {
            case "btn_unlock_levels":
                vars.test_is_unlock_levels = !vars.test_is_unlock_levels;
                // Rooms are cleared and recreated so the toggled unlock flag takes effect on the
                // map.
                GlobalMap.Instance.ClearLevelRooms();
                GlobalMap.Instance.CreateLevelRooms();
                break;

            case "btn_delete_save":
                vars.Clear();

                GlobalMap.Instance.ClearLevelRooms();
                GlobalMap.Instance.CreateLevelRooms();

                // After a wipe the map is also reinitialised, not just rebuilt.
                GlobalMap.Instance.Init();
                break;

            case "btn_level":
                break;

            case "btn_add_ruby":
                vars.diamonds++;
                break;

            case "btn_add_energy":
                vars.energy++;
                // Energy never exceeds max_energy, so at the cap a press has no effect.
                if (vars.energy > vars.max_energy)
                {
                    vars.energy = vars.max_energy;
                }
                break;

            case "btn_close":
                Close();
                break;

            case "btn_daily_reward":
                int day = Variables.GetCurrentDay();
                // Marking the last reward day as yesterday makes today count as a new reward day.
                vars.reward_last_day = day - 1;
                vars.reward_days_combo++;
                // The combo cycles from 0 to 4, so from 4 it becomes 5 and wraps to 0.
                if (vars.reward_days_combo > 4)
                {
                    vars.reward_days_combo = 0;
                }
                DialogManager.Instance.ShowDialog("DialogDailyReward", true);
                break;

            case "btn_add_day":
                // Here day is the variable declared in the daily reward case. A switch shares one
                // scope, so it is reassigned without a declaration.
                day = Variables.GetCurrentDay();
                vars.reward_last_day = day - 1;
                break;

            case "btn_open_treasury":
                GlobalMap.Instance.OpenTreasuryLevel();
                break;

            case "btn_add_exp_level":

                vars.exp_level++;

                Close();

                string tut_id = string.Empty;
                // Levels 2 to 4 unlock a feature with a tutorial. Levels 5 to 8 unlock a bonus and
                // add 3 of it to the bag, with no tutorial. Any other level unlocks nothing and
                // leaves tut_id empty.
                switch (vars.exp_level) {
                    case 2:
                        tut_id = "inventory";
                        vars.have_inventory = true;
                    break;
                    case 3:
                        tut_id = "shop";
                        vars.have_shop = true;
                    
                    break;
                    case 4:
                        tut_id = "quests";
                        vars.have_quests = true;
                    
                    break;
                    case 5:
                        vars.have_bonus_extra_coin = true;
                        vars.ChangeBagItem("bonus_extra_coin", 3);
                    break;
                    case 6:
                        vars.have_bonus_extra_scroll_fire = true;
                        vars.ChangeBagItem("bonus_extra_scroll_fire", 3);
                    break;
                    case 7:
                        vars.have_bonus_extra_key = true;
                        vars.ChangeBagItem("bonus_extra_key", 3);
                    break;
                    case 8:
                        vars.have_bonus_extra_life = true;
                        vars.ChangeBagItem("bonus_extra_life", 3);
                    break;
                }

                GlobalMap.tut_id_for_show = tut_id;
                // Panels are hidden instantly and then shown again, so they pick up the newly
                // unlocked features and tutorial id.
                GlobalMap.Instance.FastHideMovingPanels();
                GlobalMap.Instance.ShowMovingPanels();

                break;

            case "btn_change_lang":
                if (Saver.Instance != null && Saver.Instance.vars != null)
                {
                    // Only ru and en swap, and any other language is left as it is.
                    switch (Saver.Instance.vars.lang)
                    {
                        case "ru":
                            Saver.Instance.vars.lang = "en";
                            break;
                        case "en":
                            Saver.Instance.vars.lang = "ru";
                            break;
                    }
                }
                break;

            case "btn_ru":
                Saver.Instance.vars.lang = "ru";
                break;

            case "btn_en":
                Saver.Instance.vars.lang = "en";
                break;
        }
    }
}
