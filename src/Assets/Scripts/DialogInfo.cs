/*
 * Shows a localized message whose key is passed to SetText.
 */
using UnityEngine;

public class DialogInfo : DialogBase
{
	[SerializeField] private tk2dTextMesh txt_info;

	public void SetText(string text_id)
	{
		txt_info.text = Langs.Instance.GetWord(text_id);
	}
}
