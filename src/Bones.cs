/*
 * Picks one of three decor sprites at random on init, so bone props vary across the map.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bones : LevelObject
{
	public override void Init()
	{
		base.Init();
		
		var bones_names = new List<string>();
		bones_names.Add("map_decor_1");
		bones_names.Add("map_decor_2");
		bones_names.Add("map_decor_3");
		
		// The integer overload of Random.Range excludes its upper bound, so the index is 0, 1 or
		// 2.
		var name = bones_names[ UnityEngine.Random.Range(0, bones_names.Count) ];
		sprite.SetSprite( name );
	}
}
