/*
 * Lists the saved quests in a scrollable column. Each Show destroys the old slots and rebuilds one
 * SlotQuest per quest id. Each slot gets a ScrollElement tied to the shared ScrollManager, and the
 * manager's scroll limit is set from the quest count.
 */
using UnityEngine;

public class DialogQuests : DialogBase
{
    [SerializeField] private GameObject pref_slot_quest;
    [SerializeField] private GameObject content;
    [SerializeField] private ScrollManager scroll_manager;
    [SerializeField] private float slot_h;
    
    public override void Show()
    {
        base.Show();

        for (int i = 0; i < content.transform.childCount; i++)
        {
            GameObject go = content.transform.GetChild(i).gameObject;
            // Destroy is deferred to the end of the frame, so childCount and the indexes stay
            // stable while this loop runs.
            Destroy(go);
        }

        Variables variables = Saver.Instance.vars;
        for(int i = 0; i < variables.quests_id.Count; i ++)
        {
            string slot_id = variables.quests_id[i];
            // Slots step down from y = 135 by slot_h. With slot_h = 70, the first three sit at
            // 135, 65 and -5.
            Vector3 pos = new Vector3(0f, 135 + i * ( -slot_h ), 0f);
            CreateSlot(slot_id, pos);
        }
        // The scroll limit uses a fixed 70 per slot, not slot_h.
        scroll_manager.max_y = variables.quests_id.Count * 70;
    }

    private void CreateSlot(string slot_id, Vector3 pos)
    {
        GameObject go = Instantiate(pref_slot_quest, pos, Quaternion.identity) as GameObject;
        SlotQuest slot_quest = null;
        if (go)
        {
            slot_quest = go.GetComponent<SlotQuest>();
        }

        if (slot_quest)
        {
            slot_quest.Set(slot_id);
            slot_quest.transform.parent = content.transform;
            // localPosition is set again after parenting because the position passed to
            // Instantiate was in world space.
            slot_quest.transform.localPosition = pos;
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
