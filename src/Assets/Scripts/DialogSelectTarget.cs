/*
 * Lets the player aim an item at a level object. Show marks every monster and every object named
 * "Web" as a target, places an FxSight button over each one and moves each target to a z just
 * below the dialog's. A sight reports its grid cell to SelectTarget. For "ScrollMeteorit" this
 * launches a meteor at the objects in that cell, consumes the item and closes the dialog after a
 * short delay. Hide restores the targets' depth, and FinishHide then re-sorts the level.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogSelectTarget : DialogBase
{
	[SerializeField] GameObject pref_fx_meteorit;

	public static string item = "";
	float close_delay;

	bool select_show;
	bool select_hide;

	float wait_timer;

	public override void Show ()
	{
		base.Show ();

		List<LevelObject> level_objects = Level.Instance.GetLevelObjects();

		targets.Clear();
		for(int i = 0; i < level_objects.Count; i ++)
		{
			LevelObject lo = level_objects[i];

			if(lo)
			{
				if(lo.is_monster || lo.name == "Web")
				{
					targets.Add(lo);
				}
			}
		}

		for(int i = 0; i < targets.Count; i ++)
		{
			Vector3 pos = targets[i].transform.position;
			pos.z = this.transform.position.z - 10;
			GameObject go = Level.Instance.CreateGameObject("FxSight", pos);
			ButtonSight bs = null;
			if(go)
			{
				bs = go.GetComponent<ButtonSight>();
			}
			if(bs)
			{
				bs.dialog = this;
				bs.x = targets[i].X;
				bs.y = targets[i].Y;
			}
			sights.Add(go);

			Vector3 p = targets[i].transform.position;
			// Subtracting Y gives each row its own depth. For example, dialog z -200 and Y 3 give
			// -208, while sights sit at -210.
			p.z = this.transform.position.z - 5 - targets[i].Y;
			targets[i].transform.position = p;
		}
	}

	public override void Hide ()
	{
		base.Hide ();

		for(int i = 0; i < sights.Count; i ++)
		{
			Destroy(sights[i]);
		}
		sights.Clear();

		for(int i = 0; i < targets.Count; i ++)
		{
			Vector3 p = targets[i].transform.position;
			// Only targets still listed are reset. Meteor targets were removed in SelectTarget, so
			// Hide leaves their z alone.
			p.z = Layers.Level_Objects;
			targets[i].transform.position = p;
		}
		targets.Clear();

		item = "";
	}

	protected override void FinishHide ()
	{
		base.FinishHide ();

		Level.Instance.SortLevelObjects();
	}

	public override void ButtonPressByName (string btn_name)
	{
		// Presses are ignored for 0.5 s after a meteor launch.
		if(wait_timer > 0)return;

		base.ButtonPressByName (btn_name);

		switch(btn_name)
		{
		case "btn_close":
			Close();
			break;
		}
	}

	public void SelectTarget(int x, int y)
	{
		if(wait_timer > 0)return;
		if(item == "")return;
		if(close_delay > 0)return;

		switch(item)
		{
		case "ScrollMeteorit":
		{
			List<LevelObject> los = Level.Instance.GetLevelObjects(x, y);
			for(int i = 0; i < los.Count; i ++)
			{
				LevelObject lo = los[i];
				if(lo != null)
				{
					targets.Remove(lo);
					
					wait_timer = 0.5f;
					
					Vector3 target = lo.transform.position;
					Vector3 from = target + new Vector3(50, 300);
					GameObject go = Instantiate(pref_fx_meteorit, from, Quaternion.identity) as GameObject;
					FxMeteorit fx_meteorit = null;
					if(go)
					{
						fx_meteorit = go.GetComponent<FxMeteorit>();
					}
					if(fx_meteorit)
					{
						fx_meteorit.Set(from, target, lo);
					}
				}
			}
			break;
		}
		}
		// Runs for any non-empty item, including ones no case handles. The 0.20 s delay lets
		// UpdateDialog close the dialog.
		Hud.Instance.RemoveItemByName(item, true);
		close_delay = 0.20f;
	}
	
	protected override void UpdateDialog ()
	{
		base.UpdateDialog ();

		// Keeps counting below zero, since only its sign is checked.
		wait_timer -= Time.deltaTime;

		if(close_delay > 0)
		{
			close_delay -= Time.deltaTime;
			if(close_delay < 0)
			{
				Close();
			}
		}


		// Copies the inherited alpha onto the listed text meshes and sliced sprites every frame.
		Color c = new Color();
		foreach (tk2dTextMesh txt in txts)
		{
			c = txt.color;
			c.a = alpha;
			txt.color = c;
		}
		foreach (tk2dSlicedSprite ss in sliced_sprites)
		{
			c = ss.color;
			c.a = alpha;
			ss.color = c;
		}
	}

	[SerializeField] List<tk2dTextMesh> txts = new List<tk2dTextMesh>();
	[SerializeField] List<tk2dSlicedSprite> sliced_sprites = new List<tk2dSlicedSprite>();

	List<GameObject> sights = new List<GameObject>();
	List<LevelObject> targets = new List<LevelObject>();

	protected override void UpdateShowHide ()
	{
		// Replaces the base scaling with a fixed scale of one.
		this.transform.localScale = Vector3.one;
	}
}
