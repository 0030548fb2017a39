/*
 * Diamond shop that writes three fixed ruby amounts and prices into its labels on Show and turns
 * pack buttons into purchase requests through Kongregate. After the show animation it checks the
 * connection. A guest is sent to sign in, a disconnected player gets an info dialog, and the popup
 * effects play unless sign-in was requested.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogDiamondShop : DialogBase {
    public static string[] items;

    [SerializeField]
    private List<FxPopup> fx_popups = new List<FxPopup>();

    [SerializeField]
    private List<tk2dTextMesh> txts_rubies = new List<tk2dTextMesh>();

    [SerializeField]
    private List<tk2dTextMesh> txts_prices = new List<tk2dTextMesh>();

    public override void Show()
    {
        base.Show();
        List<int> rubies = new List<int>();
        rubies.Add(10);
        rubies.Add(55);
        rubies.Add(120);

        List<int> prices = new List<int>();
        prices.Add(10);
        prices.Add(50);
        prices.Add(100);

        // Both loops stop at the shorter list, so extra labels stay unchanged and extra values are
        // dropped.
        for (int i = 0; i < txts_rubies.Count && i < rubies.Count; i++) {
            txts_rubies[i].text = rubies[i].ToString();
        }
        for (int i = 0; i < txts_prices.Count && i < prices.Count; i++) {
            txts_prices[i].text = prices[i].ToString();
        }
    }

    protected override void FinishShow()
    {
        base.FinishShow();
        // CheckAuth returns true only for a connected guest. When disconnected it shows the info
        // dialog yet returns false, so the popups still play.
        if (!CheckAuth()) {
            for (int i = 0; i < fx_popups.Count; i++)
            {
                // Each popup is passed 0.1 more than the previous one: 0, 0.1, 0.2 and so on.
                fx_popups[i].Play(0.1f * i);
            }
        }
    }

    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);

        // In kongtest mode the three packs map to test item ids. Otherwise the button name itself
        // is sent as the item id.
        if (GlobalGame.kongtest)
        {
            switch (btn_name) {
                case "mazelord_gems_10": BuyDiamonds("kongtest_item_1"); break;
                case "mazelord_gems_50": BuyDiamonds("kongtest_item_2"); break;
                case "mazelord_gems_100": BuyDiamonds("kongtest_item_3"); break;
                case "btn_close":
                    Close();
                    break;
            }
        }
        else
        {
            switch (btn_name) {
                case "mazelord_gems_10": BuyDiamonds(btn_name); break;
                case "mazelord_gems_50": BuyDiamonds(btn_name); break;
                case "mazelord_gems_100": BuyDiamonds(btn_name); break;
                case "btn_close":
                    Close();
                    break;
            }
        }
    }

    private void BuyDiamonds(string item_id)
    {
        // items_is_loaded is cleared before each purchase request.
        Kongregate.items_is_loaded = false;
        Kongregate.PurchaseItem(item_id);
    }

    private bool CheckAuth()
    {
        string info_id = string.Empty;

        if (Kongregate.isConnected)
        {
            if (Kongregate.isGuest)
            {
                info_id = "need_login";
                Kongregate.ShowSignIn();
                return true;
            }
        }
        else
        {
            info_id = "disconnect";
        }

        if (info_id != string.Empty)
        {
            DialogInfo di = DialogManager.Instance.ShowDialog<DialogInfo>("DialogInfo", true);
            if (di)
            {
                di.SetText(info_id);
            }
        }
        return false;
    }

}
