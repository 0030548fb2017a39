/*
 * Builds a scrollable shop list once, in Start, with one MarketSlot for each goods name from Info.
 * It follows the same layout as the quest list: existing children are destroyed, slots step down
 * from y = 135 by slot_h, and each slot gets a ScrollElement bound to the shared ScrollManager.
 * btn_close closes the dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogShop : DialogBase
{
    [SerializeField] private GameObject pref_market_slot;
    [SerializeField] private GameObject content;
    [SerializeField] private ScrollManager scroll_manager;
    [SerializeField] private float slot_h;

    void Start()
    {
        for (int i = 0; i < content.transform.childCount; i++)
        {
            GameObject go = content.transform.GetChild(i).gameObject;
            Destroy(go);
        }

        List<string> goods = Info.GetGoodsNames();
        for (int i = 0; i < goods.Count; i++)
        {
            // The first slot sits at y = 135 and each later slot is slot_h lower.
            Vector3 pos = new Vector3(0f, 135 + i * ( -slot_h ), 0f);
            CreateSlot(goods[i], pos);
        }
        // The scroll limit assumes 70 units per slot whatever slot_h is.
        scroll_manager.max_y = goods.Count * 70;
    }

    private void CreateSlot(string slot_id, Vector3 pos)
    {
        GameObject go = Instantiate(pref_market_slot, pos, Quaternion.identity) as GameObject;
        MarketSlot slot_item = null;
        if (go)
        {
            slot_item = go.GetComponent<MarketSlot>();
        }

        if (slot_item)
        {
            slot_item.Set(slot_id);
            slot_item.transform.parent = content.transform;
            // The position is reapplied in the content's local space after reparenting, because
            // Instantiate placed the slot in world space.
            slot_item.transform.localPosition = pos;
            ScrollElement el = go.AddComponent<ScrollElement>();
            if (el)
            {
                el.scroll_manager = scroll_manager;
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
