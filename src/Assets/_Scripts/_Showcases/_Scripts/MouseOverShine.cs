/*
 * Brightens the object's material while the mouse is over it, moving the shader's _Light value
 * between 1.0 and 1.7 at 5 units per second.
 */
using UnityEngine;

public class MouseOverShine : MonoBehaviour
{
	
	
	bool isMouseOver = false;
	float opacity = 1.0f;
	
	
	void OnMouseOver()
	{
		isMouseOver = true;
	}
	
	
	void OnMouseExit()
	{
		isMouseOver = false;
	}
	
	
	void Update()
	{
		if (isMouseOver)
		{
			opacity += Time.deltaTime * 5.0f;
			if (opacity > 1.7f)
			{
				opacity = 1.7f;
			}
		}
		else
		{
			opacity -= Time.deltaTime * 5.0f;
			if (opacity < 1.0f)
			{
				opacity = 1.0f;
			}
		}
		
		// This writes to the renderer's material on every frame, even when the value has not
		// changed.
		GetComponent<Renderer>().material.SetFloat("_Light", opacity);
	}
}
