/*
 * A grid-placed level object whose behaviour is chosen by its GameObject name rather than by
 * subclasses. Init picks the sprite, including a level-pack variant for walls, and SetPosition
 * maps grid X,Y to a world position and depth layer. IsCanAction, Action and Step switch on the
 * name to decide what the hero may do, what an interaction costs from the Hud inventory or gold,
 * and how the object reacts as turns pass. Update runs frame-based animations: the fade-out on
 * deletion, elastic creation and show scaling, delayed wave-in, and for monsters a delayed flip to
 * face the hero. Removal always unregisters from Level before the object is destroyed or faded
 * out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelObject : MonoBehaviour
{
    /// <summary>
    /// Grid cell of the object, written by SetPosition and compared against Hero.Instance X,Y to
    /// detect the hero standing on or acting on this cell.
    /// </summary>
    public int X;
    public int Y;
    public bool can_be_pushed;
    public bool block_for_pushing;

    /// <summary>
    /// Cleared after a chest is opened so later Action calls return immediately and the chest
    /// cannot be looted twice.
    /// </summary>
    protected bool is_actionable = true;

    /// <summary>
    /// If left unassigned, Init looks for the sprite on this object and then on a child named
    /// "sprite".
    /// </summary>
    [SerializeField]
    protected tk2dSprite sprite = null;
    [SerializeField]
    protected tk2dSprite shadow = null;

    /// <summary>
    /// Set by Monster.Init; UpdateTurn only flips objects with this flag, and
    /// Monster.IsCanCreateMonster refuses cells holding one.
    /// </summary>
    [HideInInspector]
    public bool is_monster = false;
    [HideInInspector]
    public bool is_item = false;

    /// <summary>
    /// Only filled in by Init for Wall, SecretWall and BrokenWall; ShowFxBrokenWall passes it on so
    /// the debris matches the wall variant.
    /// </summary>
    string sprite_name = string.Empty;

    // Level Objects
    public static string Monster_AngryTree = "AngryTree";
    /// <summary>
    /// Name constants compared against GameObject names; many switch statements below use equal
    /// string literals instead.
    /// </summary>
    public static string Monster_Bat = "Bat";
    public static string Monster_Skeleton = "Skeleton";
    public static string Monster_Snake = "Snake";
    public static string Monster_Spider = "Spider";
    public static string Monster_GooMax = "GooMax";
    public static string Monster_GooMin = "GooMin";

    public static string Item_Boots = "Boots";
    public static string Item_AngryRock = "AngryRock";
    public static string Item_Torchlight = "Torchlight";
    public static string Item_ScrollMeteorit = "ScrollMeteorit";
    public static string Item_ScrollPush = "ScrollPush";
    public static string Item_Shield = "Shield";
    public static string Item_Gold = "Gold";
    public static string Item_Hammer = "Hammer";
    public static string Item_Key = "Key";
    public static string Item_PotionLife = "PotionLife";
    public static string Item_ElixirLife = "ElixirLife";

    public static string Other_Chest = "Chest";
    public static string Other_Door = "Door";
    public static string Other_Ladder = "Ladder";
    public static string Other_Price = "Price";
    public static string Other_SecretWall = "SecretWall";
    public static string Other_Wall = "Wall";
    public static string Other_Sentry = "Sentry";
    public static string Other_Stings = "Stings";
    public static string Other_Trader = "Trader";
    public static string Other_Web = "Web";
    public static string Other_Hero = "Hero";
    public static string Other_Jewel = "Jewel";

    void Start()
    {

    }

    /// <summary>
    /// The sprite is resolved in order: serialized field, a tk2dSprite on this object, then
    /// children named "sprite" and "shadow". The shadow is only looked up in children when no
    /// sprite was found on this object itself.
    /// </summary>
    public virtual void Init()
    {
        if (sprite == null)
        {
            sprite = GetComponent<tk2dSprite>();
        }

        if (sprite == null)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject child_obj = transform.GetChild(i).gameObject;
                if (child_obj.name == "sprite")
                {
                    sprite = child_obj.GetComponent<tk2dSprite>();
                }
                else if (child_obj.name == "shadow")
                {
                    shadow = child_obj.GetComponent<tk2dSprite>();
                }
            }
        }

        // Defaults to pack "1" when no level info is loaded; any pack other than "2", "3" or "4"
        // also falls back to the _1 sprite.
        string level_pack = "1";
        if (Level.Instance.current_info_level != null)
        {
            level_pack = Level.Instance.current_info_level.level_pack;
        }

        // Walls need a resolved sprite here, since SetSprite is called on it without a null check.
        if (name == "Wall" || name == "SecretWall")
        {
            sprite_name = "wall_1";
            if (level_pack == "2")
            {
                sprite_name = "wall_2";
            }
            else if (level_pack == "3")
            {
                sprite_name = "wall_3";
            }
            else if (level_pack == "4")
            {
                sprite_name = "wall_4";
            }
            sprite.SetSprite(sprite_name);
        }
        else if (name == "BrokenWall")
        {
            sprite_name = "broken_wall_1";
            if (level_pack == "2")
            {
                sprite_name = "broken_wall_2";
            }
            else if (level_pack == "3")
            {
                sprite_name = "broken_wall_3";
            }
            else if (level_pack == "4")
            {
                sprite_name = "broken_wall_4";
            }
            sprite.SetSprite(sprite_name);
        }
    }

    float show_delay = 0;

    public void ShowWithDelay()
    {
        // Delay grows with X + Y, so objects appear in a diagonal wave: cell (3,2) waits 0.5 s. At
        // cell (0,0) the delay is 0, so the countdown in Update does not start.
        show_delay = 0.1f * (X + Y);
    }

    public virtual void SetPosition(int _x, int _y)
    {
        X = _x;
        Y = _y;

        // The z from the map conversion is replaced so depth depends on the kind of object.
        Vector3 pos = Level.Instance.GetWorldByMap(X, Y);
        pos.z = GetPositionZ();
        transform.position = pos;
    }

    /// <summary>
    /// Floor decals (Stings, blood, cinder, bones) go on the floor layer, Web on its own layer,
    /// everything else on Level_Objects.
    /// </summary>
    public float GetPositionZ()
    {
        float z = Layers.Level_Objects;
        switch (name)
        {
            case "Stings": z = Layers.Level_OnFloor; break;
            case "GooBlood": z = Layers.Level_OnFloor; break;
            case "Cinder": z = Layers.Level_OnFloor; break;
            case "Bones": z = Layers.Level_OnFloor; break;
            case "Blood": z = Layers.Level_OnFloor; break;
            case "Web": z = Layers.Level_Web; break;
        }

        return z;
    }

    /// <summary>
    /// Each timer is idle at 0; starting an animation sets it to a tiny positive value so the "&gt;
    /// 0" checks in Update begin counting.
    /// </summary>
    bool is_deleting = false;
    float delete_timer = 0;
    float delete_time = 0.5f;
    float create_timer = 0;
    float create_time = 1;
    float show_timer = 0;
    float show_time = 0.5f;

    /// <summary>
    /// Order per frame: deletion fade, subclass hook, creation scale, show scale, then the
    /// delayed-show countdown.
    /// </summary>
    void Update()
    {
        if (is_deleting)
        {
            delete_timer += Time.deltaTime;

            float t = delete_timer / delete_time;
            if (t > 1) t = 1;

            // Fades out while growing: at 0.25 s, t = 0.5, giving alpha 0.5 and scale 1.25; at 0.5
            // s the object is destroyed.
            sprite.color = new Color(1f, 1f, 1f, 1f - t);
            transform.localScale = Vector3.one * (1f + 0.5f * t);

            if (t >= 1)
            {
                // Destroy is deferred to the end of the frame, so the rest of this Update still
                // runs.
                Destroy(gameObject);
            }
        }

        UpdateLevelObject();

        if (create_timer > 0)
        {
            create_timer += Time.deltaTime;

            float t = create_timer / create_time;
            if (t > 1) t = 1;

            // Over 1 s the scale follows an elastic ease from 0 to 1, then the timer resets to 0
            // so the branch stops.
            gameObject.transform.localScale = Vector3.one * Easing.EaseOutElastic(t, 0, 1, 1f, 1f, 1);

            if (t >= 1)
            {
                create_timer = 0;
            }
        }

        if (show_timer > 0)
        {
            show_timer += Time.deltaTime;

            float t = show_timer / show_time;
            if (t > 1) t = 1;

            // Same pattern as creation but over 0.5 s with an overshooting back ease.
            gameObject.transform.localScale = Vector3.one * Easing.EaseOutBack(t, 0, 1, 1f, 1);

            if (t >= 1)
            {
                show_timer = 0;
            }
        }

        if (show_delay > 0)
        {
            show_delay -= Time.deltaTime;
            // Fires once, when the countdown first drops below zero, starting the show animation
            // from scale zero.
            if (show_delay < 0)
            {
                ShowWithElastic();
            }
        }
    }

    float turn_delay = 0;

    /// <summary>
    /// Per-frame hook; Monster overrides it to add its own update after the base turn logic.
    /// </summary>
    protected virtual void UpdateLevelObject()
    {
        UpdateTurn();
    }

    /// <summary>
    /// When the delay set by TurnByHero runs out, flips the sign of the x scale to face the hero:
    /// negative when the hero is further right or the object is in column 0, positive when the hero
    /// is further left or X equals the level width. With equal x positions elsewhere, the facing is
    /// left unchanged.
    /// </summary>
    void UpdateTurn()
    {
        if (!is_monster)
        {
            return;
        }

        if (turn_delay > 0)
        {
            turn_delay -= Time.deltaTime;
            if (turn_delay < 0)
            {
                Hero hero = Hero.Instance;
                if (hero)
                {
                    Vector3 localscale = transform.localScale;
                    if (hero.transform.position.x > transform.position.x || X == 0)
                    {
                        localscale.x = -Mathf.Abs(localscale.x);
                        transform.localScale = localscale;
                    }
                    else if (hero.transform.position.x < transform.position.x || X == Level.Instance.width)
                    {
                        localscale.x = Mathf.Abs(localscale.x);
                        transform.localScale = localscale;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reports whether the cell is blocked by this object. Objects being faded out never block,
    /// even a door; torches block, and so does anything IsCanAction currently refuses, such as a
    /// plain wall or a door without a key.
    /// </summary>
    public bool IsBlock()
    {
        if (!gameObject)
        {
            return false;
        }

        if (is_deleting)
        {
            return false;
        }

        if (name == "TorchlightInLevel")
        {
            return true;
        }

        if (!IsCanAction())
        {
            return true;
        }

        if (name == "DecorTorch")
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Door 200, BrokenWall 100, everything else 0; Monster overrides this with 1000.
    /// </summary>
    public virtual float GetResistance()
    {
        if (name == "Door")
        {
            return 200;
        }
        if (name == "BrokenWall")
        {
            return 100;
        }
        return 0;
    }

    /// <summary>
    /// Once set, it stays set, so a discovered secret wall remains actionable.
    /// </summary>
    bool secret_wall_is_finded = false;

    /// <summary>
    /// Decides by name whether the hero may act on the object now; the default for unlisted names
    /// is true.
    /// </summary>
    public bool IsCanAction()
    {
        switch (name)
        {
            case "SecretWall":
                if (secret_wall_is_finded)
                {
                    return true;
                }
                else
                {
                    // Discovered when the hero can act on its cell or stands on it.
                    if (Hero.Instance.CheckActionPos(X, Y) || (Hero.Instance.X == X && Hero.Instance.Y == Y)) 
                    {
                        secret_wall_is_finded = true;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            case "Wall":
                {
                    return false;
                }
            case "BrokenWall":
                {
                    if (Hud.Instance.FindItem("Hammer"))
                    {
                        return true;
                    }
                    return false;
                }
            case "Door":
                {
                    if (Hud.Instance.FindItem("Key"))
                    {
                        return true;
                    }
                    return false;
                }
            case "Sentry":
                {
                    // Same 2-gold threshold that WhatNeedCount reports and Action charges.
                    if (Hud.Gold >= 2)
                    {
                        return true;
                    }
                    return false;
                }
            default:
                {
                    return true;
                }
        }
    }

    /// <summary>
    /// Returns the image name shown by the need hover; an empty string means nothing is required.
    /// </summary>
    public string WhatNeedType()
    {
        switch (name)
        {
            case "Door":
                {
                    return "Key";
                }
            case "Sentry":
                {
                    return "GoldX2";
                }
            case "BrokenWall":
                {
                    return "Hammer";
                }
            case "Darkness":
                {
                    return "Torchlight";
                }
        }

        return string.Empty;
    }

    /// <summary>
    /// Amount of the WhatNeedType requirement: 2 for Sentry, 1 for every other name.
    /// </summary>
    public int WhatNeedCount()
    {
        switch (name)
        {
            case "Sentry":
                {
                    return 2;
                }
        }

        return 1;
    }

    /// <summary>
    /// At most one hover per object: once created, ShowNeedHover and IsNeedShowNeedHoverOrNot
    /// return early.
    /// </summary>
    HelpNeedHover need_hover = null;
    public void ShowNeedHover(string image)
    {
        if (need_hover)
        {
            return;
        }
        // Placed 70 units above the object on the effects layer.
        Vector3 pos = transform.position + new Vector3(0, 70, 0);
        pos.z = Layers.Level_Effects;
        GameObject new_need_hover_obj = Level.Instance.CreateGameObject("HelpNeedHover", pos);
        if (new_need_hover_obj)
        {
            need_hover = new_need_hover_obj.GetComponent<HelpNeedHover>();
        }
        if (need_hover)
        {
            need_hover.SetSprite(image);
        }
    }

    /// <summary>
    /// Shows a hover only when the action is refused and a requirement is named: a Door without a
    /// Key shows "Key", but a Wall is refused with no requirement, so it shows nothing.
    /// </summary>
    public void IsNeedShowNeedHoverOrNot()
    {
        if (need_hover)
        {
            return;
        }

        if (!IsCanAction())
        {
            string need_type = WhatNeedType();
            if (need_type != string.Empty)
            {
                ShowNeedHover(need_type);
            }
        }
    }


    /// <summary>
    /// Unregisters from the level and destroys at once, with no animation; Monster overrides it to
    /// count kills first.
    /// </summary>
    public virtual void Delete()
    {
        Level.Instance.DeleteLevelObject(this);
        Destroy(gameObject);
    }

    /// <summary>
    /// Unregisters immediately so grid queries stop seeing the object while Update fades it out. It
    /// is detached from its parent so the growing scale is not inherited, and moved to the effects
    /// layer; IsBlock and Action ignore it while fading.
    /// </summary>
    public void DeleteWithEffect()
    {
        Level.Instance.DeleteLevelObject(this);
        is_deleting = true;
        transform.parent = null;
        Vector3 pos = transform.position;
        pos.z = Layers.Level_Effects;
        transform.position = pos;
    }

    public void ShowWithElastic()
    {
        show_timer = 0.001f;
        gameObject.transform.localScale = Vector3.zero;
    }

    public void CreateWithElastic()
    {
        create_timer = 0.001f;
        gameObject.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Per-turn reaction by name. TurnByHero only sets a delay, which UpdateTurn uses only for
    /// objects with is_monster set.
    /// </summary>
    public virtual void Step()
    {
        bool is_hero_on_this = Hero.Instance.X == X && Hero.Instance.Y == Y;
        switch (name)
        {
            case "Sentry":
                {
                    TurnByHero(Random.Range(0.1f, 0.5f));
                }
                break;
            case "SecretWall":
                {
                    if (is_hero_on_this)
                    {
                        // While the hero stands on it, the wall is moved one z unit below the hero
                        // and drawn at 75% opacity; leaving restores the alpha but not the z.
                        Vector3 localPosition = transform.position;
                        localPosition.z = Hero.Instance.transform.position.z - 1;
                        transform.position = localPosition;
                        Color tmp_color = sprite.color;
                        tmp_color.a = 0.75f;
                        sprite.color = tmp_color;
                    }
                    else
                    {
                        Color tmp_color = sprite.color;
                        tmp_color.a = 1f;
                        sprite.color = tmp_color;
                    }
                }
                break;
            case "Trader":
                {
                    if (is_hero_on_this)
                    {
                        // Hides the trader and its shadow while the hero shares its cell; the
                        // shadow reference must be set.
                        sprite.gameObject.SetActive(false);
                        shadow.gameObject.SetActive(false);
                    }
                    else
                    {
                        sprite.gameObject.SetActive(true);
                        shadow.gameObject.SetActive(true);
                    }
                    TurnByHero(Random.Range(0.1f, 0.5f));
                }
                break;
            case "Ladder":
                {
                    if (is_hero_on_this)
                    {
                        Vector3 localPosition = transform.position;
                        localPosition.z = Hero.Instance.transform.position.z + 1;
                        transform.position = localPosition;
                    }
                }
                break;
        }
    }

    public void TurnByHero(float delay)
    {
        if (name != "Hero")
        {
            turn_delay = delay;

        }
    }

    /// <summary>
    /// Debris is spawned at the hero's position, not the wall's, with images chosen by the
    /// sprite_name that Init set.
    /// </summary>
    private void ShowFxBrokenWall()
    {
        Vector3 pos = Hero.Instance.transform.position;
        pos.z = Layers.Level_Effects;
        GameObject obj = Level.Instance.CreateGameObject("FxWallBroken", pos);
        ImagesChanger fxwallbroken = null;
        if (obj)
        {
            fxwallbroken = obj.GetComponent<ImagesChanger>();
        }
        if (fxwallbroken)
        {
            fxwallbroken.SetSprites(sprite_name);
        }

        SoundManager.Instance.PlaySound("kick_rock"); 
    }

    /// <summary>
    /// Same effects as the door branch of Action, without consuming a key or checking a bonus.
    /// </summary>
    public void OpenDoor()
    {
        Level.PlaySound("Door");
        Level.PlaySound("Beads");
        DeleteWithEffect();
    }

    /// <summary>
    /// Empty hooks: Monster overrides Burn, and CheckPlace runs at the end of a push animation.
    /// </summary>
    public virtual void Burn()
    {

    }

    public virtual void CheckPlace()
    {

    }

    /// <summary>
    /// The logical cell changes at once through SetPosition, then the sprite is animated from the
    /// old cell's offset back to its resting local position.
    /// </summary>
    public void Push(int new_x, int new_y)
    {
        int dx = new_x - X;
        int dy = new_y - Y;
        SetPosition(new_x, new_y);
        StartCoroutine(AnimatePush(dx, dy));
    }

    IEnumerator AnimatePush(int dx, int dy)
    {
        // The sign of the x scale, ±1. A flipped object's local space is mirrored, so dx is
        // multiplied by it to keep the start offset on the old cell's side.
        float factor = transform.localScale.x / Mathf.Abs(transform.localScale.x);

        Vector3 spr_finish = sprite.transform.localPosition;
        // 50 units per cell: pushing right (dx = 1, factor 1) starts the sprite 50 units to the
        // left of its resting position.
        Vector3 spr_start = spr_finish + new Vector3(-dx * factor, dy) * 50;

        Vector3 sh_finish = Vector3.zero;
        Vector3 sh_start = Vector3.zero;

        if (shadow)
        {
            sh_finish = shadow.transform.localPosition;
            sh_start = sh_finish + new Vector3(-dx * factor, dy) * 50;
        }

        float timer = 0;
        // 0.3 s ease-out cubic slide.
        float time = 0.3f;
        while (true)
        {
            timer += Time.deltaTime;

            float t = timer / time;
            if (t > 1)
            {
                t = 1;
            }
            float easing = Easing.easeOutCubic(t, 0, 1, 1);

            sprite.transform.localPosition = spr_start + (spr_finish - spr_start) * easing;
            if (shadow)
            {
                shadow.transform.localPosition = sh_start + (sh_finish - sh_start) * easing;
            }

            yield return null;

            // After each frame the level re-sorts its objects, so draw order follows the sliding
            // sprite.
            Level.Instance.SortLevelObjects();

            // The loop exits only after a frame at t = 1, so the sprite ends exactly at its
            // resting position.
            if (t >= 1)
            {
                break;
            }
        }

        // Runs after the slide; Monster uses it to die on Stings.
        CheckPlace();
    }

    /// <summary>
    /// Ignored while fading out or after a chest has been opened. The need hover is considered
    /// first, then name-specific effects run.
    /// </summary>
    public virtual void Action()
    {
        if (is_deleting)
        {
            return;
        }

        if (!is_actionable)
        {
            return;
        }

        IsNeedShowNeedHoverOrNot();

        switch (name)
        {
            case "Ladder":
                {
                    // Wins the level only when the hero is in a position to act on the ladder's
                    // cell.
                    if (Hero.Instance.CheckActionPos(X, Y))
                    {
                        Level.Instance.StartGameWin();
                    }
                }
                break;
            case "Wall":
                {
                    // A plain wall breaks only with bonus_fire_hammer, which is not consumed.
                    if (Hud.Instance.FindItem("bonus_fire_hammer"))
                    {
                        // Delete has already queued destruction, but Destroy is deferred, so the
                        // effect can still read sprite_name here.
                        Delete();
                        ShowFxBrokenWall();
                        Destroy(gameObject);
                    }
                }
                break;
            case "BrokenWall":
                {
                    // A Hammer is consumed when present; bonus_fire_hammer is only used when no
                    // Hammer is held, and it is kept.
                    if (Hud.Instance.FindItem("Hammer"))
                    {
                        Delete();
                        Hud.Instance.RemoveItemByName("Hammer", true);
                        ShowFxBrokenWall();
                        Destroy(gameObject);
                    }
                    else if (Hud.Instance.FindItem("bonus_fire_hammer"))
                    {
                        Delete();
                        ShowFxBrokenWall();
                        Destroy(gameObject);
                    }
                }
                break;
            case "Door":
                {
                    // The magic key bonus is checked first, so a held Key is not spent when the
                    // bonus applies.
                    if (Level.Instance.IsUseBonus("bonus_magic_key"))
                    {
                        Level.PlaySound("Door");
                        Level.PlaySound("Beads");
                        DeleteWithEffect();
                    }
                    else if (Hud.Instance.FindItem("Key"))
                    {
                        Level.PlaySound("Door");
                        Level.PlaySound("Beads");
                        Hud.Instance.RemoveItemByName("Key", true);
                        DeleteWithEffect();
                    }
                }
                break;
            case "Chest":
                {
                    if (Hero.Instance.CheckActionPos(X, Y))
                    {
                        if (Hud.Instance.FindItem("Key"))
                        {
                            // The key is consumed and 3 gold are granted once; is_actionable
                            // blocks any later opening.
                            is_actionable = false;
                            if (sprite)
                            {
                                sprite.SetSprite("Chest_open");
                            }
                            Hud.Instance.ChangeGold(3);

                            // The pickup effect spawns 40 units above the chest.
                            Vector3 pos3 = new Vector3(transform.position.x, transform.position.y + 40, Layers.Level_Effects);
                            GameObject obj = Level.Instance.CreateGameObject("FxPickUpItem", pos3);
                            FxPickUpItem fxpickupitem = null;
                            if (obj)
                            {
                                fxpickupitem = obj.GetComponent<FxPickUpItem>();
                            }
                            if (fxpickupitem)
                            {
                                fxpickupitem.sprite.SetSprite("Gold");
                            }

                            Level.PlaySound("OpenDoor");
                            Level.PlaySound("Beads");
                            Level.PlaySound("Coin");
                            Hud.Instance.RemoveItemByName("Key", true);
                        }
                        else
                        {
                            ShowNeedHover("Key");
                        }
                    }
                }
                break;
            case "Sentry":
                {
                    if (Hud.Gold >= 2)
                    {
                        // Paying 2 gold removes the sentry instantly, without the fade effect.
                        Hud.Instance.ChangeGold(-2);
                        Delete();
                    }
                }
                break;
        }
    }
}
