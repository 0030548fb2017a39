/*
 * Floats its object 30 units up from its Start position over one second with an ease-out curve,
 * then destroys it; SetSprite picks the sprite shown.
 */
using UnityEngine;

public class HelpNeedHover : MonoBehaviour {
	[SerializeField]
	private tk2dSprite sprite;
	private float timer = 0;
	private float time = 1;
	private Vector3 pos_base = Vector3.zero;

	void Start () {
		pos_base = transform.position;	
	}
	
	void Update () {
		timer += Time.deltaTime;
		float k = timer / time;
		if (k > 1){
			k = 1;
		}
		transform.position = pos_base + (new Vector3(0, 30, 0)) * Easing.easeOutQuart(k, 0, 1, 1);
		if (k >= 1){
			Destroy (gameObject);
		}
	}

	public void SetSprite(string sprite_name){
		sprite.SetSprite(sprite_name);
	}
}
