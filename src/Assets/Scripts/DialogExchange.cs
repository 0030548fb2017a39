/*
 * Confirms swapping a collection slot. SetSlot stores the source slot and builds a display copy of
 * it under slot_collection_pos. "yes" asks the source slot to exchange, and both buttons close the
 * dialog.
 */
using UnityEngine;

public class DialogExchange : DialogBase
{
	[SerializeField] private GameObject slot_collection_pos;
	[SerializeField] private GameObject pref_slot_collection;

	private SlotCollection slot_origin;
	private SlotCollection slot;

	public override void Show ()
	{
		base.Show ();
	}

	public void SetSlot(SlotCollection _slot_origin)
	{
		slot_origin = _slot_origin;

		GameObject gObj = Instantiate(pref_slot_collection, Vector3.zero, Quaternion.identity) as GameObject;
		if(gObj)
			slot = gObj.GetComponent<SlotCollection>();
		if(slot && slot_origin)
		{
			// The copy is parented first and then zeroed, so it sits exactly on the anchor.
			slot.transform.SetParent(slot_collection_pos.transform);
			slot.transform.localPosition = Vector3.zero;
			slot.SetCollection(slot_origin.collection);
			slot.Popup();
		}

	}

	public override void ButtonPressByName (string btn_name)
	{
		base.ButtonPressByName (btn_name);

		switch(btn_name)
		{
		case "btn_yes":
			if(slot_origin)
				slot_origin.Exchange();
			Close();
			break;
		case "btn_no":
			Close();
			break;
		}
	}
}
