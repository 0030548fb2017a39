/*
 * Counts up through the combined show, wait and hide times, three seconds by default, then asks
 * SceneManager to load GlobalMap; the loading flag keeps that request to one.
 */
using UnityEngine;

public class ScreenLogo : MonoBehaviour
{
	float timer;
	bool hide;
	
	float time_show = 1.0f;
	float time_wait = 1.0f;
	float time_hide = 1.0f;
	bool loading;
	
	void Start ()
	{
	}
	
	void Update ()
	{
		this.timer += Time.deltaTime;
		
		if (this.loading == false)
		{
			if (this.timer > this.time_show + this.time_wait + this.time_hide)
			{
				if (SceneManager.Instance != null)
				{
					SceneManager.Instance.LoadScene("GlobalMap");
					this.loading = true;
				}
			}
		}
	}
}
