/*
 * Keeps the run's hero state in static fields (life, max life, gold, shield, poison flag and
 * inventory items) and renders it through the HUD counters. Awake publishes the instance for other
 * scripts, and Init resets the statics at the start of a run. Changes go through ChangeLife,
 * ChangeGold, AddItem and RemoveItem, which update the statics, spawn falling effects above the
 * hero and call Draw. Shield is not stored on its own but recounted from the inventory after every
 * add or remove. Step counts down the remaining moves, maps them to a star rating and starts game
 * over at zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class Hud : MonoBehaviour
{
    public static Hud Instance;

    public static bool haveSword = false;

    public GameObject btn_step_back;

    [SerializeField]
    private GameObject life_panel;

    [SerializeField]
    private GameObject shield_panel;

    [SerializeField]
    private GameObject gold_panel;

    [SerializeField]
    private tk2dTextMesh txt_steps;

    [SerializeField]
    private tk2dTextMesh txt_coins;

    /// <summary>
    /// Static, so the list outlives any single Hud; ClearInventory destroys and empties it.
    /// </summary>
    public static List<InventoryItem> Items = new List<InventoryItem>();

    [SerializeField]
    private GameObject inventory;

    [SerializeField]
    private GameObject sell_panel;

    [SerializeField]
    private FxEasingScale sell_title_fx_easing_scales;

    [SerializeField]
    private GameObject coins_count;

    public static int MaxLife = 3;

    public static int Life = MaxLife;

    public static int Gold = 0;

    public static int Shield = 0;

    public static bool is_poisoned = false;

    [SerializeField]
    private tk2dSprite spr_fade;

    [SerializeField]
    private ResManager res_lifes;

    [SerializeField]
    private ResManager res_shields;

    [SerializeField]
    private ResManager res_coins;

    public static string MouseOverObject = string.Empty;

    [HideInInspector]
    public int steps_left;

    [SerializeField]
    private List<GameObject> step_stars = new List<GameObject>();

    /// <summary>
    /// Star rating from 0 to 3, set by ChangeStepsLeft from steps_left.
    /// </summary>
    [HideInInspector]
    public int stars_left = 3;

    [SerializeField]
    private GameObject bottom_core;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        coins_count.SetActive(false);
		
        sell_title_fx_easing_scales.FastVisible(false);
		
        // When is_steam is false, the bottom panel is pinned to the bottom centre of the screen in
        // world space, with z zeroed to keep it in the HUD plane.
        if (!GlobalGame.is_steam) {
            float scrw = Screen.width;
            Vector3 v = MainCamera.Instance.ScreenToWorldPoint(new Vector3(scrw / 2.0f, 0.0f));
            v.z = 0.0f;
            bottom_core.transform.localPosition = v;
        }
    }

    public void Init()
    {
        ClearInventory();
        Gold = 0;
        MaxLife = 3;
        Life = MaxLife;
        Shield = 0;
        is_poisoned = false;
        // Uses the no-effect setter so the reset count is shown directly.
        res_lifes.SetCountWithoutEffect(Life);

    } // Init

    public void RemoveAllChilds(GameObject p)
    {
        // Destroy is deferred to the end of the frame in Unity, so childCount does not shrink
        // while this loop runs.
        for (int i = 0; i < p.transform.childCount; i++) {
            Transform child = p.transform.GetChild(i);
            Destroy(child.gameObject);
        }
    } // desctroy all childs

    public void Draw()
    { 
        // life
        if (is_poisoned) {
            res_lifes.SetImage("LifePoisoned");
        }
        else {
            res_lifes.SetImage("Life");
        }
        res_lifes.SetCount(Life);

		
        // shield
        res_shields.SetCount(Shield);

        // gold/coin
        int gold = Gold;
        // Five or more coins collapse to one icon with the number as text: 7 gold shows one icon
        // and "7", while 3 gold shows three icons and no text.
        if (gold >= 5) {
            txt_coins.text = gold.ToString();
            coins_count.SetActive(true);
            gold = 1;
        }
        else {
            coins_count.SetActive(false);
        }
        res_coins.SetCount(gold);
    }

    public bool FindItem(string _name)
    {
        return GetItem(_name) != null;
    }

    public InventoryItem GetItem(string _name)
    {
        // Matches by GameObject name, which AddItem sets to the item name; the first match wins.
        for (int i = 0; i < Items.Count; i++) {
            if (_name == Items[i].name) {
                return Items[i];
            }
        }
        return null;
    }

    public GameObject AddItem(string _name)
    {
        if (inventory) {
            GameObject given_item = Level.Instance.CreateGameObject("InventoryItem", Vector3.zero);
            InventoryItem inv_item = null;
            if (given_item) {
                inv_item = given_item.GetComponent<InventoryItem>();
                if (inv_item) {
                    inv_item.sprite.SetSprite(_name);
                }
                given_item.transform.SetParent(inventory.transform);
                // The name is what GetItem, RemoveItemByName and UpdateShield match on.
                given_item.name = _name;
                if (GlobalGame.is_steam) {
                    given_item.gameObject.layer = LayerMask.NameToLayer("HUD");
                }
                Items.Add(inv_item);
            }
            // Re-lays out the row and recounts shields, since Shield is derived from items named
            // Shield.
            UpdateItemsPositions();
            UpdateShield();
            return given_item;
        }
        return null;

    } // AddItem

    public void RemoveItem(InventoryItem item, bool isEffect)
    {
        for (int i = 0; i < Items.Count; i++) {
            if (item == Items[i]) {
                if (isEffect) {
                    // The falling effect shows the item's own sprite, except that a life potion
                    // shows its empty version.
                    string effect = Items[i].name;
                    if (effect == "PotionLife") {
                        effect = "PotionLifeEmpty";
                    }
                    Vector3 pos = Hero.Instance.transform.position;
                    // Effects spawn 30 units above the hero on the level effects layer.
                    pos.y += 30;
                    pos.z = Layers.Level_Effects;
                    GameObject new_obj = Level.Instance.CreateGameObject("FxDropItem", pos);
                    FxDrop fx_drop = null;
                    if (new_obj) {
                        fx_drop = new_obj.GetComponent<FxDrop>();
                        new_obj.name = new_obj.name + " Droped";
                    }
                    if (fx_drop) {
                        fx_drop.sprite.SetSprite(effect);
                    }
                }
                // Only the first matching entry is destroyed and removed.
                Destroy(Items[i].gameObject);
                Items.RemoveAt(i);
                break;
            }
        }
        Hud.Instance.UpdateItemsPositions();
        Hud.Instance.UpdateShield();
    }

    public void RemoveItemByName(string item_name, bool isEffect)
    {
        for (int i = 0; i < Items.Count; i++) {
            if (Items[i].name == item_name) {
                // Delegates to RemoveItem so the layout and shield count are refreshed too.
                Hud.Instance.RemoveItem(Items[i], isEffect);
                return;
            }
        }
    }

    // item positioning
    private void UpdateItemsPositions()
    {
        if (inventory) {
            for (int i = 0; i < Items.Count; i++) {
                // Items are spaced 100 units apart, starting one slot left of the inventory
                // origin: x is -100, 0, 100 and so on.
                float x = (i - 1) * 100;
                float y = 0;
                float z = -50;
                Items[i].transform.localPosition = new Vector3(x, y, z);
            }
        }
    }

    public void DropItem(InventoryItem item)
    { 
        if (Hero.Instance == null) {
            return;
        }
        Hero he = Hero.Instance;
        // check price on cell
        if (Hero.Instance) {
            // Dropping is refused on a cell that holds a Price object.
            List<GameObject> price_list = Level.Instance.GetObjectsByPosAndName(he.X, he.Y, "Price");
            if (price_list.Count > 0) {
                return;
            }
        }

        RemoveItem(item, false);

        // RemoveItem's Destroy is deferred, so item.name can still be read here; the item
        // reappears as a level object of that name on the hero's cell.
        Level.Instance.CreateLevelObject(item.name, he.X, he.Y);
        Level.PlaySound("Drop");

        Hud.Instance.UpdateItemsPositions();

    } // DropItem

    public void ClearInventory()
    {
        // Walks backwards and skips entries Unity already reports as destroyed before clearing the
        // list.
        for (int i = Items.Count - 1; i >= 0; i--) {
            if (Items[i]) {
                Destroy(Items[i].gameObject);
            }
        }
        Items.Clear();
    }

    public void ChangeLife(int life)
    {
        if (life < 0) {
            Level.PlaySound("Kick");
        }

        Life += life;

        // Healing never goes above MaxLife.
        if (Life > MaxLife) {
            Life = MaxLife;
        }

        // add fx
        if (life < 0) {
            // One falling life icon per point lost, so a change of -2 spawns two.
            for (int i = 0; i < (-life); i++) {
                Vector3 pos = Hero.Instance.transform.position;
                pos.y += 30;
                pos.z = Layers.Level_Effects;
                GameObject new_obj = Level.Instance.CreateGameObject("FxDropItem", pos);
                FxDrop fx_drop = null;
                if (new_obj) {
                    fx_drop = new_obj.GetComponent<FxDrop>();
                }
                if (fx_drop) {
                    fx_drop.sprite.SetSprite("life_small");
                }
            }

        }
        else if (life > 0) {
            Level.PlaySound("Bubble");
            Hero he = Hero.Instance;
            Level.Instance.CreateGameObject("FxHealing", he.transform.position);
        }

        // At zero, a held life potion is used; game over starts unless that use lifts Life above
        // zero.
        if (Life <= 0) {
            Life = 0;
            bool some_way_to_be_live = false;
            // проверяем наличие зелья жизни
            InventoryItem item_potion_life = GetItem("PotionLife");
            if (item_potion_life != null) {
                item_potion_life.Use();
                some_way_to_be_live = true;
            }
            if (!some_way_to_be_live || Life <= 0) {
                Level.Instance.StartGameOver("lifes");
            }
        }

        // Redraws last so the counters show the final, clamped values.
        Draw();
    }

    public void ChangeGold(int gold)
    {
        Gold += gold;
        // Gold never drops below zero, but the falling coins below follow the requested loss, not
        // the amount actually removed.
        if (Gold < 0) {
            Gold = 0;
        }
        Draw();

        if (gold < 0) {
            Level.PlaySound("Drop");
            Level.PlaySound("Coin2");

            for (int i = 0; i < -gold; i++) {
                Vector3 pos = Hero.Instance.transform.position;
                pos.y += 30;
                pos.z = Layers.Level_Effects;
                GameObject new_obj = Level.Instance.CreateGameObject("FxDropItem", pos);
                FxDrop fx_drop = null;
                if (new_obj) {
                    fx_drop = new_obj.GetComponent<FxDrop>();
                }
                if (fx_drop) {
                    fx_drop.sprite.SetSprite("Gold");
                }
            }
        }
        else if (gold > 0) {
            Level.PlaySound("Coin");
        }
        if (gold > 0) {
            // Only gains count toward the gold quests.
            Saver.Instance.vars.QuestAddCount(Info.quest_to_get_10_gold, gold);
            Saver.Instance.vars.QuestAddCount(Info.quest_to_get_100_gold, gold);
        }
    } // change gold

    void Update()
    {
        if (!Level.Instance) {
            return;
        }
        Color c = spr_fade.color;
        // Dims the scene at half alpha while any dialog is open.
        if (DialogManager.Instance.IsShowingDialog()) {
            c.a = 0.5f;
        }
        else {
            c.a = 0.0f;
        }
        spr_fade.color = c;

    } // update func

    private void ChangeStepsLeft()
    {
        steps_left--;
        // 11 or more steps left gives 3 stars, 6 to 10 gives 2, and 1 to 5 gives 1; reaching 0
        // gives none and ends the game.
        if (steps_left <= 0) {
            stars_left = 0;
            Level.Instance.StartGameOver("steps");
        }
        else if (steps_left <= 5) {
            stars_left = 1;
        }
        else if (steps_left <= 10) {
            stars_left = 2;
        }
        else {
            stars_left = 3;
        }
    } // ChangeStepsLeft

    public void Step()
    {
        ChangeStepsLeft();
        txt_steps.text = steps_left.ToString();

        // select star
        int ss = stars_left; // hero steps 
        for (int i = 0; i < step_stars.Count; i++) {
            // Star i is shown when the rating is at least i + 1, so a rating of 2 lights the first
            // two stars.
            step_stars[i].SetActive(ss >= (i + 1));
        }

    } // Step

    public void UpdateTextStep()
    {
        txt_steps.text = steps_left.ToString();

    } // UpdateTextStep

    private void UpdateShield()
    {
        // Recounted from scratch so adds and removes stay consistent.
        Shield = 0;
        for (int i = 0; i < Items.Count; i++) {
            if (Items[i].name == "Shield") {
                Shield++;
            }
        }
        Draw();
    }

    public static string TimeToString(float time)
    {
        // Truncates to whole seconds, then splits into days, hours, minutes and seconds by
        // subtraction.
        int n = (int)time;

        // days
        int n_day = n / (60 * 60 * 24);
        n -= n_day * 60 * 60 * 24;

        // hours
        int n_hour = n / (60 * 60);
        n -= n_hour * 60 * 60;

        // mins
        int n_min = n / 60;
        n -= n_min * 60;

        string tim = string.Empty;

        int p = 0;

        // At most two units are shown, largest first: 90061 seconds gives "1 day 1 hour", 125
        // gives " 2 min 5 sec" with a leading space, and 0 gives an empty string.
        if (n_day > 0) {
            tim += (n_day).ToString() + " day";
            p++;
        }

        if (n_hour > 0) {
            tim += " " + n_hour.ToString() + " hour";
            p++;
        }

        if (n_min > 0 && p < 2) {
            tim += " " + (n_min).ToString() + " min";
            p++;
        }

        if (n > 0 && p < 2) {
            tim += " " + (n).ToString() + " sec";
        }

        return tim;

    } // TimeToString

    public static string TimeToString2(float time)
    {
        int n = (int)time;

        // days
        int n_day = n / (60 * 60 * 24);
        n -= n_day * 60 * 60 * 24;

        // hours
        int n_hour = n / (60 * 60);
        n -= n_hour * 60 * 60;

        // mins
        int n_min = n / 60;
        n -= n_min * 60;

        // Only minutes and seconds are shown, padded to two digits, so 3725 seconds (1 h 2 min 5
        // s) shows "02:05".
        string s1 = n_min.ToString();
        string s2 = n.ToString();
        if (s1.Length == 1) {
            s1 = "0" + s1;
        }
        if (s2.Length == 1) {
            s2 = "0" + s2;
        }
        
        return s1 + ":" + s2;
        
    } // TimeToString2
	
    public void SetVisibleSellPanel(bool visible)
    {
        if (visible) {
            sell_title_fx_easing_scales.Show();
        }
        else {
            sell_title_fx_easing_scales.Hide();
        }

        // Each item's price label follows the panel's visibility.
        foreach (InventoryItem ii in Items) {
            ii.SetVisiblePrice(visible);
        }
    } // SetVisibleSellPanel

    public void ShowDialogTutorialHelpWithDelay()
    {
        // Invoke calls the method by its name string, so renaming ShowDialogTutorialHelp breaks
        // this call.
        Invoke("ShowDialogTutorialHelp", 1.5f);

    } // ShowDialogTutorialHelpWithDelay

    public void ShowDialogTutorialHelp()
    {
        // tut_jewel
        DialogBase db = DialogManager.Instance.ShowDialog("DialogTutorialHelp", true);
        DialogTutorialHelp dth = null;
        if (db) {
            dth = db.GetComponent<DialogTutorialHelp>();
        }
        if (dth) {
            // Opens the help dialog on the jewel tutorial page when the dialog and its component
            // exist.
            dth.Set("tut_jewel");
        }

    } // ShowDialogTutorialHelp

} // Hud
