/*
 * Pops its object in and out. Show grows the scale from 0 to 1 over a second; after one second
 * Update calls Hide and the scale shrinks back to 0. Set loads a texture from Resources into the
 * sprite of the scene object named "Image". It writes "x N" into "Count" for counts above 1 and
 * keeps the object's y at most 2.5.
 */
using UnityEngine;

public class NeedDialog : MonoBehaviour {
	float timer = 0;
	bool show = false;
	float scale = 0;

	void Start () {
	
	}

	void Update () {
		if (show){
			timer += Time.deltaTime;
			if (timer > 1f){
				// Hide sets scale to 1, so the shrink always takes a full second.
				Hide();
			}
			scale += Time.deltaTime;
			if (scale > 1f){
				scale = 1f;
			}
			transform.localScale = new Vector3(scale, scale, scale);
		}else{
			scale -= Time.deltaTime;
			if (scale < 0){
				scale = 0;
			}
			transform.localScale = new Vector3(scale, scale, scale);
		}
	}

	public void Show(){
		show = true;
		timer = 0;
		scale = 0;
	}

	public void Hide(){
		show = false;
		scale = 1;
	}

	public void Set(string img, int count){
		if (img == string.Empty){
			return;
		}
		// GameObject.Find searches the whole scene by name, not just this object's children.
		GameObject imgObject = GameObject.Find("Image");
		SpriteRenderer img_renderer = imgObject.GetComponent<SpriteRenderer>();
		Texture2D t = Resources.Load<Texture2D>(img);
		img_renderer.sprite = Sprite.Create(t, new Rect(0,0,t.width,t.height), new Vector2(0.5f,0.5f));
		string count_txt = string.Empty;
		// A count of 0 or 1 leaves the label empty.
		if (count > 1){
			count_txt = "x " + count.ToString();
		}
		GameObject countObject = GameObject.Find("Count");
		if (countObject){
			TextMesh count_renderer = countObject.GetComponent<TextMesh>();
			count_renderer.text = count_txt;
		}
		if (transform.position.y > 2.5f){
			transform.position = new Vector3(transform.position.x, 2.5f, transform.position.z);
		}
	}
}
