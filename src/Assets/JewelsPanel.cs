/*
 * Lays jewel images in a row centred on jewels_pos, 60 units apart at half scale. After Shake is
 * called, each frame moves every image to a random offset of up to 1 unit around its stored
 * position.
 */
using System.Collections.Generic;
using UnityEngine;

public class JewelsPanel : MonoBehaviour {
	[SerializeField]
	private Transform jewels_pos;
	private List<GameObject> images = new List<GameObject>();
	private List<Vector3> poses = new List<Vector3>();
	private bool is_shaking = false;

	public void Set(List<string> jewels){
		for (int i=0;i<jewels.Count;i++){
			float H = 60f;
			// Example: three jewels sit at x = -60, 0 and 60.
			Vector3 pos = Vector3.right * (i * H + H / 2f - jewels.Count * H / 2);
			GameObject obj = Level.Instance.CreateImage(jewels[i], pos);
			if (obj){
				obj.transform.parent = jewels_pos;
				obj.transform.localPosition = pos;
				obj.transform.localScale = Vector3.one * 0.5f;
				// images and poses are added together and only on success, so their indices stay
				// paired.
				images.Add(obj);
				poses.Add(pos);
			}
		}
	}

	public void Shake(){
		is_shaking = true;
	}

	void Update () {
		if (is_shaking){
			for (int i=0;i<images.Count;i++){
				float k = 1;
				float r1 = Random.Range(-k, k);
				float r2 = Random.Range(-k, k);
				images[i].transform.localPosition = poses[i] + new Vector3(r1, r2);
			}
		}
	}
}
