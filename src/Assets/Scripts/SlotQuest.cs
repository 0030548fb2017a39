/*
 * Shows a quest's translated name and count / needed progress, read at the quest's index in the
 * saved parallel lists; an unknown id leaves the texts unchanged.
 */
using UnityEngine;

public class SlotQuest : MonoBehaviour
{
	[SerializeField] private tk2dTextMesh txt_name;
	[SerializeField] private tk2dTextMesh txt_progress;

	public void Set(string quest_id)
	{
		Variables vars = Saver.Instance.vars;
		int i = vars.quests_id.IndexOf(quest_id);
		if(i < 0) return;

		int need_count = vars.quests_need_count[i];
		int count = vars.quests_count[i];
		txt_name.text = Langs.Instance.GetWord(quest_id);
		txt_progress.text = count.ToString() + " / " + need_count.ToString();
	}
}
