/*
 * Shows one collection target as a sprite and a "count/need" label; once the need is reached, a
 * check mark appears and the sprite turns half transparent.
 */
using UnityEngine;

public class PriceCollection : MonoBehaviour {
	[SerializeField]
	private tk2dSprite img_price;
	[SerializeField]
	private tk2dSprite img_fon;
	[SerializeField]
	private tk2dSprite img_check;
	[SerializeField]
	private tk2dTextMesh txt_count;

	int count = 0;

	public void Set(string price, int count, int need_count){
		img_price.SetSprite(price);
		txt_count.text = count.ToString() + "/" + need_count.ToString();
		// Counts above the need also count as done.
		if (count >= need_count){
			img_check.gameObject.SetActive(true);
			Color c = img_price.color;
			c.a = 0.5f;
			img_price.color = c;
		}else{
			img_check.gameObject.SetActive(false);
			Color c = img_price.color;
			c.a = 1;
			img_price.color = c;
		}
	}
}
