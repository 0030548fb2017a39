/*
 * Market dialog that clears the content container and fills it with one MarketSlot per hard-coded
 * bonus id, stacked downward. Each slot is wired to the shared scroll manager so the list can
 * scroll.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogBonusMarket : DialogBase {

    [SerializeField]
    private GameObject pref_market_slot;
    [SerializeField]
    private GameObject content;

    [SerializeField]
    private ScrollManager scroll_manager;
    [SerializeField]
    private float slot_h;

    // Use this for initialization
    void Start () {
        for (int i = 0; i < content.transform.childCount; i++)
        {
            GameObject child = content.transform.GetChild(i).gameObject;
            Destroy(child);
        }

        List<string> slots_ids = new List<string>();
        slots_ids.Add("bonus_portal_boots");
        slots_ids.Add("bonus_magic_bag");
        slots_ids.Add("bonus_fire_hammer");
        slots_ids.Add("bonus_amulet_immortal");
        slots_ids.Add("bonus_magic_key");

        for (int i = 0; i < slots_ids.Count; i++)
        {
            // Slots step down by slot_h from y 135, so with slot_h 70 the five slots sit at 135,
            // 65, -5, -75 and -145.
            Vector3 pos = new Vector3(0, 135 + i * -slot_h, 0);
            CreateSlot(slots_ids[i], pos);
        }

        // The scroll range uses a fixed 70 per slot rather than slot_h, so five slots give 350.
        scroll_manager.max_y = slots_ids.Count * 70;
	}

    void CreateSlot(string slot_id, Vector3 pos)
    {
        GameObject slot = Instantiate(pref_market_slot, pos, Quaternion.identity) as GameObject;
        MarketSlot ms = null;
        if (slot)
        {
            ms = slot.GetComponent<MarketSlot>();
        }
        if (ms)
        {
            ms.Set(slot_id);
            // The slot is parented first so the following localPosition is relative to content.
            ms.transform.parent = content.transform;
            ms.transform.localPosition = pos;

            ScrollElement element = slot.AddComponent<ScrollElement>();
            if (element) {
                element.scroll_manager = scroll_manager;
            }
        }
    }

    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);
        switch (btn_name)
        {
            case "btn_close":
                Close();
                break;
        }
    }
}
