/*
 * One collection on screen: its price rows filled from the bag, its good and its count, plus an
 * exchange button. The button shows only when a dialog was given and the bag covers every price.
 * SetCollection must come first, since the other methods read the collection. Pressing the button
 * opens DialogExchange for this slot; Exchange takes the prices, gives the good, drops the
 * collection and has the dialog remove and rearrange the slots. Each frame, the slot also runs a
 * scale-up popup and a glide to a target position.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlotCollection : ButtonListener
{
    /// <summary>
    /// A fixed set of rows: rows past the collection's price count are hidden, and prices past the
    /// row count are not shown but are still checked by IsFull.
    /// </summary>
    [SerializeField] private List<PriceCollection> prices = new List<PriceCollection>();
    [SerializeField] private tk2dSprite img_good;
    [SerializeField] private tk2dTextMesh txt_good_count;
    [SerializeField] private GameObject btn_exchange;

    [HideInInspector] public InfoCollection collection;

    /// <summary>
    /// Null when the slot is shown without a DialogCollections; then the exchange button stays
    /// hidden and Exchange updates no dialog.
    /// </summary>
    private DialogCollections dialog;

    private float popup_delay = 0;
    private float popup_timer = 0;
    private float popup_time = 0.5f;

    private bool is_moving = false;
    private Vector3 move_target;
    private float move_speed = 10;

    public void SetCollection(InfoCollection _collection, DialogCollections _dialog = null)
    {
        collection = _collection;
        dialog = _dialog;
        UpdateCollection();
    }

    public void UpdateCollection()
    {
        Variables vars = Saver.Instance.vars;
        for (int i = 0; i < prices.Count; i++)
        {
            bool have_price = i < collection.prices_ids.Count;
            prices[i].gameObject.SetActive(have_price);
            if (have_price)
                prices[i].Set(collection.prices_ids[i], vars.GetBagItemCount(collection.prices_ids[i]), collection.prices_counts[i]);
        }
        img_good.SetSprite(collection.good_id);
        txt_good_count.text = collection.good_count.ToString();
        btn_exchange.SetActive(dialog && IsFull());
    }

    /// <summary>
    /// True for a collection with no prices.
    /// </summary>
    private bool IsFull()
    {
        Variables vars = Saver.Instance.vars;
        for (int i = 0; i < collection.prices_ids.Count; i++)
        {
            if (vars.GetBagItemCount(collection.prices_ids[i]) < collection.prices_counts[i])
                return false;
        }
        return true;
    }

    public void Exchange()
    {
        // Checked again because the bag may have changed since the button was shown.
        if (!IsFull()) return;

        Variables vars = Saver.Instance.vars;
        for (int i = 0; i < collection.prices_ids.Count; i++)
            vars.ChangeBagItem(collection.prices_ids[i], -collection.prices_counts[i]);

        if (collection.good_id == "diamond")
            vars.diamonds += collection.good_count;
        else
            vars.ChangeBagItem(collection.good_id, collection.good_count);

        // Removed by reference, so this very InfoCollection object leaves the saved list.
        vars.collections.Remove(collection);
        if (dialog)
        {
            dialog.DeleteSlot(this);
            dialog.UpdateSlots();
        }
    }

    public void Popup()
    {
        PopupWithDelay(0);
    }

    public void PopupWithDelay(float delay)
    {
        popup_delay = delay;
        // Any positive value marks the popup as running and 0 as idle; the scale stays at zero
        // until the delay runs out.
        popup_timer = 0.001f;
        transform.localScale = Vector3.zero;
    }

    public void SetMoveTarget(Vector3 pos)
    {
        move_target = pos;
        is_moving = true;
    }

    void Update()
    {
        UpdatePopup();
        UpdateMove();
    }

    private void UpdatePopup()
    {
        if (popup_delay > 0)
        {
            popup_delay -= Time.deltaTime;
            return;
        }
        if (popup_timer <= 0) return;

        popup_timer += Time.deltaTime;
        // With popup_time 0.5, the animation is halfway after 0.25 s; at t = 1 the timer goes back
        // to 0, so the last frame sets the final eased scale and the popup stops.
        float t = popup_timer / popup_time;
        if (t >= 1)
        {
            t = 1;
            popup_timer = 0;
        }
        transform.localScale = Vector3.one * Easing.EaseOutBack(t, 0, 1, 1, 1);
    }

    private void UpdateMove()
    {
        if (!is_moving) return;

        Vector3 d = move_target - transform.localPosition;
        // Snaps once within 0.1 units, since 0.1² = 0.01.
        if (d.sqrMagnitude < 0.01f)
        {
            transform.localPosition = move_target;
            is_moving = false;
            return;
        }
        // Covers a fraction of the remaining gap each frame: at 60 fps, 10 × 0.0167 ≈ 1/6 of it; a
        // frame of 0.1 s or longer jumps straight to the target.
        transform.localPosition += d * Mathf.Min(1, Time.deltaTime * move_speed);
    }

    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);

        switch (btn_name)
        {
            case "btn_exchange":
                if (IsFull())
                {
                    DialogExchange dlg = DialogManager.Instance.ShowDialog<DialogExchange>("DialogExchange");
                    if (dlg)
                        dlg.SetSlot(this);
                }
                break;
        }
    }
}
