/*
 * Sends Unity Analytics custom events for bonus purchases, bonus uses, defeats on a level and ruby
 * purchases. Each static method builds a dictionary with one named parameter and passes it with a
 * fixed event name.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

public class StatisticManager
{
    public static void BuyBonus(string bonus)
    {
        Dictionary<string, object> eventData = new Dictionary<string, object>()
        {
            {"bonus", bonus},
        };
        
        Analytics.CustomEvent("event_buy_bonus", eventData);
    }

    public static void UseBonus(string bonus)
    {
        Dictionary<string, object> eventData = new Dictionary<string, object>()
        {
            {"bonus", bonus},
        };
        
        Analytics.CustomEvent("event_use_bonus", eventData);
    }

    public static void DefeatOnLevel(int level)
    {
        // The level goes in as an int, while the other events send strings.
        Dictionary<string, object> eventData = new Dictionary<string, object>()
        {
            {"level", level},
        };
        
        Analytics.CustomEvent("event_defeat_on_level", eventData);
    }

    public static void BuyRubies(string rubies_item_id)
    {
        Dictionary<string, object> eventData = new Dictionary<string, object>()
        {
            {"rubies_item_id", rubies_item_id},
        };
        
        Analytics.CustomEvent("event_buy_rubies", eventData);
    }
}
