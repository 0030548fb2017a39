/*
 * Handles a pickable level object. On init it marks itself as an item, adds a press popup and
 * moves forward to the item layer. It also swaps any "Price" object on its cell for a price image
 * attached to its sprite. Scroll and AngryRock items bob each frame. Action checks hero reach,
 * inventory space, webs and, for priced items, gold, then calls PickUp. PickUp applies the effect
 * by name, spawns a fly-up effect and removes and destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Item : LevelObject
{
    public Item()
    {
    }
    private GameObject price = null;
	private FxPopup fx_mouse_down_popup;
	
    private Vector3 flying_base_pos = Vector3.zero;
    private bool is_flying = false;
    private float flying_timer = 0f;
	
    public override void Init()
    {
        base.Init();

        is_item = true;

        fx_mouse_down_popup = gameObject.AddComponent<FxPopup>();
        // Created once here; FxMouseDownPopup relies on Init having run first.
        fx_mouse_down_popup.Set(false, 0.3f, 0.2f, false);

        // устанавливаем точку немного впереди монстра, чтоб он не закрывал предмет
        Vector3 pos = transform.position;
        pos.z = Layers.Level_Item;
        transform.position = pos;
		
		// The separate Price object is removed, and its presence is kept as a child image in
		// price, which Action reads as "must be bought".
		List<LevelObject> list = Level.Instance.GetLevelObjects(X, Y, "Price");
        if(list.Count > 0)
        {
			Level.Instance.DeleteLevelObject( list[0] );
			Destroy(list[0].gameObject);
			
			pos = transform.position;
			pos.z = pos.z - 1;
			
			GameObject go = Level.Instance.CreateGameObject("Image", pos);
		
			tk2dSprite spr = null;
			
			if(go)
			{
				spr = go.GetComponent<tk2dSprite>();
				if(spr)
				{
					spr.SetSprite("Price");
				}
				
				go.transform.SetParent( sprite.transform );
				// Local z of -2 keeps the tag in front of the item sprite.
				go.transform.localPosition = new Vector3(0, 0, -2);
				
				price = go;
			}
        }
		
        if(name.IndexOf("Scroll") >= 0 || name.IndexOf("AngryRock") >= 0)
        {
            is_flying = true;
            // A random phase of 0 to 2 seconds, so separate items start at different points of the
            // wave.
            flying_timer = UnityEngine.Random.value*2f;
            flying_base_pos = sprite.transform.localPosition;
        }
    }

    protected override void UpdateLevelObject()
    {
        base.UpdateLevelObject();

        if(is_flying)
        {
            flying_timer += Time.deltaTime;
            // Sin stays between -1 and 1, so the sprite moves up to 7 units either side of its
            // base and takes about 6.3 seconds per cycle.
            sprite.transform.localPosition = flying_base_pos + Vector3.up * Mathf.Sin(flying_timer) * 7f;
        }
    }
	
    public override void Action()
    {
        // AngryRock can be used from any position; other items need the hero's position check to
        // pass.
        if(Hero.Instance.CheckActionPos(X, Y) || name == "AngryRock")
        {
			base.Action();
            if(price)
            {
				// Only shows the hint; the purchase below still fails because it needs 1 gold.
				if(Hud.Gold < 1)
				{
					ShowNeedHover("Gold");	
				}
			}
            if (name == "Gold") // for no pay
            {
                PickUp();
                return;
            }

            // With three items held, only names containing "jewel" get past this point.
            if (Hud.Items.Count >= 3 && name.IndexOf("jewel")<0) //jewel
            {
                return;
            }
			
            Hero hero = Hero.Instance;

            // A web on the same cell blocks pickup entirely.
            if(hero && !FindWeb())
            {
                if(price)
                {
                    if(Hud.Gold >= 1)
                    {
                        Hud.Instance.ChangeGold(-1);
	                    Level.PlaySound("buy");
                        PickUp();
                    }
                }
                else
                {
                    PickUp();
                }
            }
        }
    }
    
    public void FxMouseDownPopup()	
	{
		fx_mouse_down_popup.Play();
	}
	
	public bool FindWeb()
	{
		List<LevelObject> list_obj = Level.Instance.GetLevelObjects(X, Y, "Web");
		if(list_obj.Count>0)
		{
			return true;
		}

		return false;		
	}

    protected virtual void PickUp()
    {
        Vector3 pos = transform.position;
        pos.y += 50;
        pos.z = Layers.Level_Effects;

        string lower_name = name;
        // Every jewel variant becomes "Jewel", which matches no case and so takes the default
        // branch.
        if (name.IndexOf("jewel") >= 0) { lower_name = "Jewel"; }
        switch (lower_name)
        {
            case "Gold":
                FlyUp("Gold", pos);
                Hud.Instance.ChangeGold(1);
                break;

            case "Diamond":
                FlyUp("Diamond", pos);
                Saver.Instance.vars.diamonds += 1;
                Level.PlaySound("UseItem");
                break;

            case "Star":
                FlyUp("Star", pos);

                Saver.Instance.vars.AddExp(10);
                Level.Instance.AddExp(10);
                
                Level.PlaySound("UseItem");
                break;

            case "ExtraLife":
                FlyUp("Life", pos);
                Level.PlaySound("UseItem");

                Hud.MaxLife++;
                Hud.Life++;
                Hud.Instance.Draw();
                break;

            default:
                // Below three items the name is added to the HUD; otherwise nothing is added, but
                // the object is still removed.
                if (Hud.Items.Count < 3)
                {
                    Level.PlaySound("PickUp2");

                    Hud.Instance.AddItem(name);
                    FlyUp(name, pos);
                }
                break;
        }

        // Runs after every case, so the item leaves the level whatever was granted.
        Level.Instance.DeleteLevelObject(this);
        Destroy(gameObject);
    }

    protected void FlyUp(string sprite_name, Vector3 pos)
    {
        var go = Level.Instance.CreateGameObject("FxPickUpItem", pos);
        FxPickUpItem fx = null;

        if (go)
        {
            fx = go.GetComponent<FxPickUpItem>();
        }

        if (fx)
        {
            fx.sprite.SetSprite(sprite_name);
        }

        // The suffix keeps the name from matching exact checks such as name == "Gold" again.
        name = name + " Deleted";
    }
}
