/*
 * Hostile creatures built on LevelObject. Init flags the object as a monster, and as flying for
 * Bat. When the hero acts on a monster, Action deals name-specific damage and usually calls
 * Defeat. Defeat leaves a floor decal, may show a slash, splits GooMax into up to four GooMin, and
 * deletes the monster; Burn is the alternative ending for AngryTree. Every Delete advances kill
 * quests. Each frame adds a jittering skull that is visible while hero life is at most 1, and
 * CheckPlace kills non-flying monsters pushed onto Stings.
 */
using System.Collections.Generic;
using UnityEngine;

public class Monster : LevelObject
{
    public bool IsSleeping = false;
    [SerializeField]
    GameObject skull = null;

    [HideInInspector]
    public bool have_scroll_treasury_portal = false;

    [HideInInspector]
    public bool is_flying = false;

    public override void Init()
    {
        base.Init();

        // Set after base.Init so UpdateTurn and IsCanCreateMonster treat this object as a monster.
        is_monster = true;
        if (name == Monster_Bat)
        {
            is_flying = true;
        }
    }

    // Use this for initialization
    void Start()
    {
        // A random 0–1 s phase, so the skull jitter of different monsters is not in sync.
        timer = Random.value;

        // The skull's local offset is captured once and reapplied as a world offset each frame by
        // UpdateSkull; the skull starts hidden.
        skull_loc_pos = skull.transform.localPosition;
        skull_loc_pos.z = Layers.Level_Effects;
        skull.SetActive(false);
    }

    void CreateGooMin(int x, int y)
    {
        if (IsCanCreateMonster(x, y))
        {
            LevelObject new_monster = Level.Instance.CreateLevelObject("GooMin", x, y);
            if (new_monster)
            {
                new_monster.CreateWithElastic();
            }
        }
    }

    /// <summary>
    /// Monsters report 1000, far above the door's 200 or the broken wall's 100.
    /// </summary>
    public override float GetResistance()
    {
        return 1000;
    }

    public override void Action()
    {
        // Base Action runs first, so the need-hover check and the is_deleting and is_actionable
        // guards apply before any damage.
        base.Action();

        Hero hero = Hero.Instance;
        if (hero)
        {
            switch (name)
            {
                case "GooMin":
                    {
                        hero.Hit();
                        Defeat();

                    }
                    break;
                case "GooMax":
                    {
                        hero.Hit();
                        Defeat();
                    }
                    break;
                case "Spider":
                    {
                        hero.Hit();
                        hero.Hit();
                        Defeat();
                    }
                    break;
                case "Skeleton":
                    {
                        hero.Hit();
                        Defeat();
                    }
                    break;
                case "Bat":
                    {
                        // A bat never deals a hit when the hero has only 1 life left, but is still
                        // defeated.
                        if (Hud.Life > 1)
                        {
                            hero.Hit();
                        }
                        Defeat();
                    }
                    break;
                case "Snake":
                    {
                        // With a shield the snake lands a normal hit; without one it poisons and
                        // takes 1 life directly through Hud rather than through Hit.
                        if (Hud.Shield > 0)
                        {
                            hero.Hit();
                        }
                        else
                        {
                            Hud.is_poisoned = true;
                            Hud.Instance.ChangeLife(-1);
                            Vector3 fx_pos = transform.position;
                            fx_pos.y += 30;
                            fx_pos.z = Layers.Level_Effects;
                            Level.Instance.CreateGameObject("FxPoison", fx_pos);
                        }
                        Defeat();
                    }
                    break;
                case "Dragon":
                    {
                        hero.Hit();
                        hero.Hit();
                        hero.Hit();
                        Defeat();
                    }
                    break;
                case "AngryTree":
                    {
                        // Holding a Torchlight spends it to burn the tree instead, with no damage
                        // to the hero and no Defeat.
                        if (!Hud.Instance.FindItem("Torchlight"))
                        {
                            hero.Hit();
                            Defeat();
                        }
                        else
                        {
                            Hud.Instance.RemoveItemByName("Torchlight", true);
                            Burn();
                            
                        }
                    }
                    break;
                case "Vampire":
                    {
                        // Drains by remaining life: at 3 or more, lose 2 (3 becomes 1); at 2, lose
                        // 1; at 1, only a sound plays.
                        if (Hud.Life >= 3)
                        {
                            Hud.Instance.ChangeLife(-2);
                        }
                        else if (Hud.Life >= 2)
                        {
                            Hud.Instance.ChangeLife(-1);
                        }
                        else
                        {
                            Level.PlaySound("Kick");
                        }
                        Defeat();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Leaves Cinder and a flame effect, then deletes without Defeat, so there is no blood and no
    /// split, but kill quests still count.
    /// </summary>
    public override void Burn()
    {
        base.Burn();
        Level.PlaySound("flame");

        LevelObject cinder = Level.Instance.CreateLevelObject("Cinder", X, Y, Layers.Level_OnFloor);
        cinder.Init();

        Vector3 fx_pos = transform.position;
        fx_pos.z = Layers.Level_Effects;
        Level.Instance.CreateGameObject("FxFlame", fx_pos);

        Delete();
    }

    public void Defeat()
    {
        Level.PlaySound("Sword");
        Level.PlaySound("Swing");

        // Names containing "Goo" leave GooBlood, Skeleton leaves Bones, and all others leave
        // Blood, each on the floor layer.
        string fx_blood = "Blood";
        if (name.IndexOf("Goo") >= 0)
        {
            fx_blood = "GooBlood";
        }
        if (name == Monster_Skeleton)
        {
            fx_blood = "Bones";
        }

        LevelObject blood = Level.Instance.CreateLevelObject(fx_blood, X, Y, Layers.Level_OnFloor);
        blood.Init();
        blood.transform.localScale = Vector3.one;

        // The slash effect appears only when the hero stands on this cell.
        if (Hero.Instance.X == X && Hero.Instance.Y == Y)
        {
            Vector3 fx_pos = transform.position;
            fx_pos.y += 30;
            fx_pos.z = Layers.Level_Effects;
            Level.Instance.CreateGameObject("FxSlash", fx_pos);
        }

        // GooMax splits into GooMin on each of the four orthogonal neighbours that
        // IsCanCreateMonster accepts, so near edges or walls fewer appear.
        if (name == "GooMax")
        {
            CreateGooMin(X + 1, Y);
            CreateGooMin(X - 1, Y);
            CreateGooMin(X, Y + 1);
            CreateGooMin(X, Y - 1);
            Level.Instance.SortLevelObjects();
        }

        Delete();
    }

    public override void Delete()
    {
        // Every deletion of a monster through Delete, including after Burn, counts toward both
        // kill quests.
        Saver.Instance.vars.QuestAddCount(Info.quest_to_kill_10_monsters, 1);
        Saver.Instance.vars.QuestAddCount(Info.quest_to_kill_100_monsters, 1);

        base.Delete();
    }

    float timer = 0;

    public void MonsterUpdate()
    {
        timer += Time.deltaTime;
        UpdateSkull();
    }

    public override void Step()
    {
        base.Step();

        // Schedules the facing flip 0.1–0.5 s later, so monsters do not all turn in the same
        // frame.
        TurnByHero(Random.Range(0.1f, 0.5f));
    }

    public override void CheckPlace()
    {
        base.CheckPlace();

        // Flying monsters such as bats are unaffected by Stings.
        if (!is_flying)
        {
            List<LevelObject> lvlobjs = Level.Instance.GetLevelObjects(X, Y);
            foreach (LevelObject lvlobj in lvlobjs)
            {
                if (lvlobj.name == Other_Stings)
                {
                    Defeat();
                }
            }
        }
    }

    Vector3 skull_loc_pos = Vector3.zero;

    /// <summary>
    /// The jitter amplitude is sin²(1.5·timer), ranging over 0..1. The integer Random.Range(-2, 2)
    /// yields −2..1, so at peak amplitude the skull shifts by up to 2 units.
    /// </summary>
    void UpdateSkull()
    {
        if (!skull)
        {
            return;
        }
        Vector3 pos = skull_loc_pos + transform.position;
        float rand = Mathf.Sin(timer * 1.5f);
        rand *= rand;
        pos.x += Random.Range(-2, 2) * rand;
        pos.y += Random.Range(-2, 2) * rand;
        pos.z = Layers.Level_Effects;
        skull.transform.position = pos;
        skull.transform.localScale = Vector3.one * 0.75f;

        // Every monster shows its skull while the hero is at 1 life or less.
        if (Hud.Life <= 1)
        {
            skull.SetActive(true);
        }
        else
        {
            skull.SetActive(false);
        }
    }

    protected override void UpdateLevelObject()
    {
        base.UpdateLevelObject();
        MonsterUpdate();
    }

    /// <summary>
    /// A spawn cell must lie inside the level and hold no monster, nothing whose name contains
    /// "Wall", and no Door, Sentry, Ladder or Hero.
    /// </summary>
    private bool IsCanCreateMonster(int x, int y)
    {
        if (x < 0 || x >= Level.Instance.width)
        {
            return false;
        }
        if (y < 0 || y >= Level.Instance.height)
        {
            return false;
        }

        List<LevelObject> lvlobjs = Level.Instance.GetLevelObjects(x, y);
        foreach (LevelObject lvlobj in lvlobjs)
        {
            if (lvlobj.is_monster)
            {
                return false;
            }
            if (lvlobj.name.IndexOf("Wall") >= 0)
            {
                return false;
            }
            if (lvlobj.name == "Door")
            {
                return false;
            }
            if (lvlobj.name == "Sentry")
            {
                return false;
            }
            if (lvlobj.name == "Ladder")
            {
                return false;
            }
            if (lvlobj.name == "Hero")
            {
                return false;
            }
        }

        return true;
    }
}
