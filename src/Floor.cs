/*
 * Forwards mouse events on a floor tile, tagged with its grid x and y, to the level and editor
 * singletons when they exist.
 */
using UnityEngine;

public class Floor : MonoBehaviour
{
	public int x = 0;
	public int y = 0;
	
	void OnMouseOver() 
	{
		if(EdManager.instance)
		{
			EdManager.instance.MouseOver(x, y);
		}
	}
	
	void OnMouseExit() 
	{	
	}
	
	void OnMouseDown()
	{
		if(Level.Instance)
		{
			Level.Instance.MouseDown(x, y);	
		}
		
		if(EdManager.instance)
		{
			EdManager.instance.MouseDown(x, y);		
		}
	}
	
	void OnMouseUp() 
	{
		if(EdManager.instance)
		{
			EdManager.instance.MouseUp(x, y);
		}
	}
}
