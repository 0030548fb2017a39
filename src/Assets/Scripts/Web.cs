/*
 * A web on a cell: with Torchlight in the hud, acting on it burns it away; otherwise, if the hud
 * holds items and none lie on its cell, the first hud item is passed to DropItem. Burn replaces it
 * with a Cinder object and a flame effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class Web : LevelObject {

	// Use this for initialization
	void Start () {
	
	}

    public override void Action()
    {
        base.Action();

        if (Hud.Instance.FindItem("Torchlight"))
        {
            SoundManager.Instance.PlaySound("flame");
            Vector3 pos = transform.position;
            pos.z = Layers.Level_Effects;
            Level.Instance.CreateGameObject("FxFlame", pos);
            DeleteWithEffect();
        }
        else if (Hud.Items.Count > 0 && !FindAnyItem())
        {
            Hud.Instance.DropItem(Hud.Items[0]);
        }
    }

    /// <summary>
    /// Returns true when any level object on the web's cell has an Item component.
    /// </summary>
    public bool FindAnyItem()
    {
        List<LevelObject> lvlobjs = Level.Instance.GetLevelObjects(X, Y);
        foreach (LevelObject lvlobj in lvlobjs)
        {
            Item item = lvlobj.gameObject.GetComponent<Item>();
            if (item)
            {
                return true;
            }
        }
        return false;
    }

    public override float GetResistance()
    {
        // Passing costs nothing when an item already lies here, the torch is carried or the hud is
        // empty; otherwise it costs 100.
        if (FindAnyItem() || Hud.Instance.FindItem("Torchlight") || Hud.Items.Count <= 0)
        {
            return 0;
        }
        return 100;
    }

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
}
