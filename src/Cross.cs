/*
 * Drops the object's sprite from 40 units above its resting spot over half a second with cubic
 * ease-in, then spawns a smoke effect at its cell.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cross : LevelObject
{
	private Vector3 start = Vector3.zero;
	private Vector3 finish = Vector3.zero;
	
	public override void Init()
	{
		base.Init();
		
		finish = sprite.transform.localPosition;
		start = finish + new Vector3(0, 40);
		
		StartCoroutine("Falling");
	}
	
	
	private IEnumerator Falling()
	{
		float falling_timer = 0f;
		float falling_time = 0.5f;

		while(true)
		{
			falling_timer += Time.deltaTime;
			float t = falling_timer/falling_time;
			if(t > 1f) t = 1f;
			
			sprite.transform.localPosition = start + (finish - start)*Easing.easeInCubic(t, 0, 1f, 1f);
			
			yield return null;

			// Checked after the yield so the final frame at t = 1 is drawn before the smoke spawns
			// and the coroutine ends.
			if(t >= 1f)
			{
				Level.Instance.CreateLevelObject("FxBrokeWallSmoke",X,Y, Layers.Level_Objects-5);

				break;
			}
			
		}
	}
}
