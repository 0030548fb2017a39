/*
 * Manages a scrolling list of collection slots, each tied to a saved InfoCollection that asks for
 * jewel prices in exchange for a good. Show builds slot views and makes sure the save holds at
 * least four collections. New collections come from CreateCollection, whose price grows with the
 * saved collection_num counter. DeleteSlot and the button handlers change the saved data or the
 * slot list, then refresh the slots or their positions. GetJewelForPutDown is also used by the
 * chest dialog to choose which jewel to hand out, favouring jewels the current collections still
 * need.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogCollections : DialogBase {

    [SerializeField]
    private GameObject pref_slot_collection;
    [SerializeField]
    private GameObject content;

    [SerializeField]
    private ScrollManager scroll_manager;
    [SerializeField]
    private float slot_h;

    [SerializeField]
    private int max_slot_count = 5;

    [SerializeField]
    private GameObject btns_test;

    /// <summary>
    /// Slot views in display order; index i matches vars.collections[i] while the two lists stay in
    /// step.
    /// </summary>
    private List<SlotCollection> slots = new List<SlotCollection>();

    public override void Show()
    {
        base.Show();
        CreateSlotCollections();
        btns_test.SetActive(GlobalGame.is_test);
    }

    /// <summary>
    /// Every added collection bumps collection_num, so each one is priced from a higher level than
    /// the last.
    /// </summary>
    private InfoCollection AddCollection() {
        Variables vars = Saver.Instance.vars;
        InfoCollection collection = CreateCollection();
        vars.collections.Add(collection);
        vars.collection_num++;
        return collection;
    }

    private void CreateSlotCollections()
    {
        int slots_count = 4;

        Variables vars = Saver.Instance.vars;

        if (vars.collections.Count <= 0)
        {
            for (int k = 0; k < slots_count; k++)
            {
                AddCollection();
            }
        }

        // Only collections beyond the existing slot views get a new view, so calling this again
        // after a deletion does not duplicate slots.
        for (int i = 0; i < vars.collections.Count; i++)
        {
            if (i < slots.Count) continue;

            Vector3 pos = new Vector3(0, 135 + i * -slot_h, 0);
            CreateSlotCollection(vars.collections[i], pos, false);
        }

        // Tops the list up to four collections, and these new slots pop up with a delay.
        int add_cnt = slots_count - vars.collections.Count;

        for (int i = 0; i < add_cnt; i++)
        {
            InfoCollection collection = AddCollection();
            Vector3 pos = new Vector3(0, 135 + i * -slot_h, 0);
            CreateSlotCollection(collection, pos, true);
        }

        // Sets the scroll limit from the collection count, e.g. 4 collections give 4*70-300 = -20.
        scroll_manager.max_y = vars.collections.Count * 70 - 300;
        UpdateSlotsPositions();
    }

    public void UpdateSlotsPositions()
    {
        for (int i = 0; i < slots.Count; i++) {
            SlotCollection s = slots[i];
            // Row y is 135 minus i times slot_h, e.g. with slot_h 70 the rows sit at 135, 65, -5
            // and -75; slots move toward these targets.
            Vector3 pos = new Vector3(0, 135 + i * -slot_h, 0);
            s.SetMoveTarget(pos);
        }
    }

    public void DeleteSlot(SlotCollection slot) {
        // The view is removed from the list before rebuilding, so the rebuild sees the shorter
        // list.
        Destroy(slot.gameObject);
        slots.Remove(slot);
        CreateSlotCollections();
        UpdateSlotsPositions();
    }

    private void CreateSlotCollection(InfoCollection collection, Vector3 pos, bool with_delay = false)
    {
        GameObject slot = Instantiate(pref_slot_collection, pos, Quaternion.identity) as GameObject;
        SlotCollection sc = null;
        if (slot)
        {
            sc = slot.GetComponent<SlotCollection>();
        }
        if (sc)
        {
            sc.SetCollection(collection, this);
            sc.transform.parent = content.transform;
            sc.transform.localPosition = pos;
            if (with_delay)
                sc.PopupWithDelay(2);
            else
                sc.Popup();
            slots.Add(sc);

            ScrollElement element = slot.GetComponent<ScrollElement>();
            if (element) {
                element.scroll_manager = scroll_manager;
            }

            UpdateSlotsPositions();
        }
    }

    private static string GetGood()
    {
        List<string> goods_names = Info.GetGoodsNames();
        if (goods_names.Count > 0)
        {
            return goods_names[Random.Range(0, goods_names.Count)];
        }
        // Fallback when there are no goods.
        return "bag_item_food_1";
    }

    public static InfoCollection CreateCollection() {

        int lvl = Saver.Instance.vars.collection_num;
        InfoCollection collection = new InfoCollection();

        // The first collection (counter 0) always costs a single jewel_1 and gives one random
        // good.
        if (lvl <= 0)
        {
            collection.prices_ids.Add("jewel_1");
            collection.prices_counts.Add(1);
            collection.good_id = GetGood();
            collection.good_count = 1;
            return collection;
        }

        // The base price is a random int from lvl-3 to lvl-1, raised to at least 1; e.g. lvl 16
        // gives 13..15.
        int sum = Random.Range(lvl - 3, lvl);
        int max_price_for_one = 10;

        if (sum < 1) {
            sum = 1;
        }

        List<int> jps = new List<int>();
        int j_num = 1;
        // Splits the price over one jewel type up to 10, two up to 20 and three above that, with
        // the total capped at 30; e.g. 15 becomes two parts of 7, and integer division drops the
        // remainder.
        if (sum > max_price_for_one * 1) j_num = 2;
        if (sum > max_price_for_one * 2) j_num = 3;
        if (sum > max_price_for_one * 3) {
            sum = max_price_for_one * 3;
        }
        for (int i = 0; i < j_num; i++) {
            jps.Add(sum / j_num);
        }

        // Makes up to nine random one-unit shifts between parts. A part is drawn from only while
        // it is above 1, so every part stays at least 1 and the total is unchanged.
        int cnt = Random.Range(0, 10);
        for (int i = 0; i < cnt; i++)
        {
            int rnd1 = Random.Range(0, jps.Count);
            int rnd2 = Random.Range(0, jps.Count);
            if (jps[rnd1] > 1) {
                jps[rnd1] -= 1;
                jps[rnd2] += 1;
            }
        }

        List<string> jewels_names = Info.GetJewelsNames();
        foreach (int jp in jps)
        {
            string jewel_name = jewels_names[Random.Range(0, jewels_names.Count)];
            collection.prices_ids.Add(jewel_name);
            collection.prices_counts.Add(jp);
            // Removing the chosen name puts each part on a different jewel, which needs at least
            // as many jewel names as parts.
            jewels_names.Remove(jewel_name);
        }

        collection.good_id = Info.GetRandomByList(Info.GetGoodsNames());
        
        return collection;
    }

    private void AddJewel() {
        Variables vars = Saver.Instance.vars;
        string jewel = GetJewelForPutDown();
        vars.ChangeBagItem(jewel, 1);
        UpdateSlots();
    }

    public void UpdateSlots() {
        for (int i = 0; i < slots.Count; i++) {
            slots[i].UpdateCollection();
        }
    }

    private void ClearJewels() {
        
        Variables vars = Saver.Instance.vars;
        List<string> jewels_names = Info.GetJewelsNames();
        for (int i = 0; i < jewels_names.Count; i++) {
            // Subtracting the current count sets each jewel to zero.
            vars.ChangeBagItem(jewels_names[i], -vars.GetBagItemCount(jewels_names[i]));
        }

        UpdateSlots();
    }

    private void ClearSlots() {
        for (int i = slots.Count - 1; i >= 0; i--)
        {
            Destroy(slots[i].gameObject);
        }
        slots.Clear();
        Variables vars = Saver.Instance.vars;
        vars.collections.Clear();
        // Resetting the counter makes the next collection a starter one; no slots are rebuilt
        // until the next Show.
        vars.collection_num = 0;
    }

    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);
        switch (btn_name)
        {
            case "btn_close":
                Close();
                break;

            case "btn_add_jewel":
                AddJewel();
                break;

            case "btn_clear_jewels":
                ClearJewels();
                break;

            case "btn_cleat_slots":
                ClearSlots();
                break;
        }
    }

    public static string GetJewelForPutDown()
    {
        string jewel = "jewel_1";
        
        // Compares Random.value * 100 against a percentage, e.g. with a chance of 40 a value of
        // 0.3 gives 30 and selects a needed jewel.
        bool jewels_needs = Random.value * 100 < Info.jewels_put_down_chance;
        
        List<string> needs_jewels = new List<string>();
        List<string> free_jewels = new List<string>();

        Variables vars = Saver.Instance.vars;
        for (int i = 0; i < vars.collections.Count; i++)
        {
            InfoCollection ic = vars.collections[i];
            // A jewel is needed when the bag holds fewer than a price asks. Each price adds one
            // entry, so jewels in several prices are drawn more often.
            for (int j = 0; j < ic.prices_ids.Count; j++)
            {
                string jewel_id = ic.prices_ids[j];
                int need_count = ic.prices_counts[j];
                int jewel_count = vars.GetBagItemCount(jewel_id);
                if (jewel_count < need_count)
                {
                    needs_jewels.Add(jewel_id);
                }
                else
                {
                    free_jewels.Add(jewel_id);
                }
            }
        }
        
        // If no jewel is needed or the roll failed, a satisfied jewel is picked instead; if both
        // lists are empty the default jewel_1 is returned.
        if (jewels_needs && needs_jewels.Count > 0)
        {
            jewel = needs_jewels[Random.Range(0, needs_jewels.Count)];
        }
        else
        {
            if (free_jewels.Count > 0)
            {
                jewel = free_jewels[Random.Range(0, free_jewels.Count)];
            }

        }

        return jewel;
    }
}
