/*
 * Displays a count as a row of clones of a template sprite, placed step units apart along x.
 * Clones are made on demand and kept; when the count drops, the extras are only hidden. SetCount
 * also plays a popup effect on each newly shown icon, while SetCountWithoutEffect only changes
 * visibility.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResManager : MonoBehaviour
{
	[SerializeField] tk2dSprite icon;
	[SerializeField] float step = 30;

	List<tk2dSprite> icons = new List<tk2dSprite>();
	string image = string.Empty;
	int count;

	void Awake()
	{
		// The template only serves as the source for clones and is never shown itself.
		icon.gameObject.SetActive(false);
	}

	public void SetImage(string image_name)
	{
		image = image_name;
		foreach (tk2dSprite s in icons) {
			s.SetSprite(image);
		}
	}

	public void SetCount(int new_count)
	{
		int old_count = count;
		SetCountWithoutEffect(new_count);
		// Going from 2 to 5 plays the effect on icons 2, 3 and 4; a lower or equal count plays
		// none.
		for (int i = old_count; i < new_count; i++) {
			icons[i].GetComponent<FxPopup>().Play();
		}
	}

	public void SetCountWithoutEffect(int new_count)
	{
		count = new_count;
		while (icons.Count < count) {
			icons.Add(CreateIcon(icons.Count));
		}
		for (int i = 0; i < icons.Count; i++) {
			icons[i].gameObject.SetActive(i < count);
		}
	}

	tk2dSprite CreateIcon(int n)
	{
		GameObject go = Instantiate(icon.gameObject, icon.transform.position, Quaternion.identity) as GameObject;
		go.transform.SetParent(icon.transform.parent);
		go.transform.localPosition = icon.transform.localPosition + new Vector3(step * n, 0, 0);
		go.SetActive(true);
		go.AddComponent<FxPopup>().Set(false, 0.5f, 0.2f, false);
		tk2dSprite s = go.GetComponent<tk2dSprite>();
		// Until SetImage has been called, a clone keeps the template's sprite.
		if (image != string.Empty) {
			s.SetSprite(image);
		}
		return s;
	}
}
