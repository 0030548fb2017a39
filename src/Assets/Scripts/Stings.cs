/*
 * A spike hazard: acting on it costs one life and it reports a resistance of 200, unless the hud
 * holds the Boots item, which removes the damage and makes the resistance 0.
 */
using UnityEngine;

public class Stings : LevelObject
{
    [SerializeField]
    GameObject skull = null;

    void Start()
    {
        timer = Random.value;
        skull.SetActive(false);
    }

    public override void Action()
    {
        base.Action();
        if (!Hud.Instance.FindItem("Boots"))
        {
            Hud.Instance.ChangeLife(-1);
        }
    }

    public override float GetResistance()
    {
        if (Hud.Instance.FindItem("Boots"))
            return 0;
        else
            return 200;
    }

    float timer = 0;
    Vector3 skull_loc_pos = Vector3.zero;
}
