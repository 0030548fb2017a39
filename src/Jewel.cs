/*
 * A pickup that shows one jewel. If no jewel is chosen by Init, it takes a random name from Info's
 * jewel list. PickUp records the jewel in the saved level_jewels list, plays a sound and may show
 * the tutorial dialog. It then starts a fly-up icon and removes itself from the level and the
 * scene.
 */
using UnityEngine;

public class Jewel : Item
{
    private string id = string.Empty;
	
    public override void Init()
    {
        base.Init();

        if (id == string.Empty)
        {
            SetRandom();
        }
    }
	
	public void Set(string jewel_name)
    {
        // The id also becomes the GameObject name and the sprite name.
        id = jewel_name;

        name = id;
        sprite.SetSprite(id);
    }
    
    public void SetRandom()
    {
		var list = Info.GetJewelsNames();

        Set(list[ UnityEngine.Random.Range(0, list.Count)] );
    }
	
    protected override void PickUp()
    {
        Saver.Instance.vars.level_jewels.Add(id);

        Level.PlaySound("UseItem");

        // Show helpful dialog about jewels after jewels quest showed.
        if (!Saver.Instance.vars.created_tutor_jewel && GlobalGame.create_jewel_in_level)
        {
            Hud.Instance.ShowDialogTutorialHelpWithDelay();
        }

        // The fly-up starts 50 units above the jewel on the effects layer.
        Vector3 pos = transform.position;
        pos.y += 50;
        pos.z = Layers.Level_Effects;

        FlyUp(id, pos);

        Level.Instance.DeleteLevelObject(this);
        Destroy(gameObject);
    }
}
