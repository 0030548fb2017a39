/*
 * A tutorial jewel named jewel_1: when the hero acts from its position, it plays a pickup effect,
 * records itself in the saved jewels, opens the delayed tutorial help and removes itself from the
 * level.
 */
using UnityEngine;

public class TutorJewel : LevelObject
{
    public override void Init()
    {
        base.Init();

        name = "jewel_1";
    }

    public override void Action()
    {
        base.Action();
        if (Hero.Instance.CheckActionPos(X, Y))
        {
            Vector3 pos3 = transform.position;
            pos3.y += 50;
            pos3.z = Layers.Level_Effects;
            GameObject obj = Level.Instance.CreateGameObject("FxPickUpItem", pos3);
            FxPickUpItem fxpickupitem = null;
            if (obj)
            {
                fxpickupitem = obj.GetComponent<FxPickUpItem>();
            }
            if (fxpickupitem)
            {
                fxpickupitem.sprite.SetSprite(name);
            }

            Saver.Instance.vars.level_jewels.Add(name);
            // The name is added to level_jewels before the suffix is appended, so the saved list
            // gets jewel_1.
            name = name + " Deleted";

            Level.PlaySound("UseItem");
            Hud.Instance.ShowDialogTutorialHelpWithDelay();
            Saver.Instance.vars.created_tutor_jewel = true;

            Level.Instance.DeleteLevelObject(this);
            Destroy(gameObject);
        }
    }
}
