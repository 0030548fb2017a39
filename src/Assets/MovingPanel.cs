/*
 * Slides core between start and finish over 0.8 s with an overshooting ease. Show moves to finish
 * after an optional delay, Hide moves back to start, and FastHide snaps to start without touching
 * the animation flags.
 */
using UnityEngine;

public class MovingPanel : MonoBehaviour {
	[SerializeField]
	private Transform start;
	[SerializeField]
	private Transform finish;
	[SerializeField]
	private GameObject core;
	private float timer = 0;
	private float delay = 0;
	private float time = 0.8f;
	private bool show = false;
	private bool hide = false;

	void Start () {
	
	}

	void Update () {
		// The delay also holds back a Hide issued while it runs.
		if (delay > 0){
			delay -= Time.deltaTime;
			return;
		}
		if (show || hide){
			timer += Time.deltaTime;
			float k = timer / time;
			if (k > 1){
				k = 1;
			}

			if (show){
				core.transform.position = start.position + (finish.position - start.position) * 
					Easing.EaseOutBack(k, 0, 1, 1f, 1f);
			}else{
				// Hiding always eases from finish, so a hide issued mid-show jumps to finish
				// first.
				core.transform.position = finish.position + (start.position - finish.position) * 
					Easing.EaseOutBack(k, 0, 1, 1f, 1f);
			}
			if (k >= 1){
				if (show){
					show = false;
				}else{
					hide = false;
				}
			}
		
		}
	}

	public void Show(){
		Show (0);
	}

	public void Show(float _delay){
		delay = _delay;
		show = true;
		hide = false;
		timer = 0;
	}

	public void FastHide(){
		core.transform.position = start.position;
	}

	public void Hide(){
		show = false;
		hide = true;
		timer = 0;
	}
}
