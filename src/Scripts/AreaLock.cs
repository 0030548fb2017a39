/*
 * Shows whether a level pack is locked, based on the player's experience level from saved
 * variables. Init reads the pack number from pack_name, shows the required level and sets the
 * lock, door alpha and star to match. HideLock fades the door out over one second and then hides
 * the star.
 */
using UnityEngine;
using System.Collections;

public class AreaLock : MonoBehaviour {

	[SerializeField]
	private GameObject lock_obj;

	[SerializeField]
	private GameObject need_exp_level;

	[SerializeField]
	private tk2dSprite door;

	[SerializeField]
	private tk2dTextMesh txt_need_exp_level;

	[SerializeField]
	private GameObject exp_level_star;

    public string pack_name = string.Empty;

	private int need_exp_level_for_unlock;

	/// <summary>
	/// pack_name must hold an integer, or int.Parse throws. For example, pack 3 needs level 14, so
	/// a player at level 14 sees it unlocked.
	/// </summary>
	public void Init() {
		// get need levels for unlock 
		int pack_num = int.Parse(pack_name);
        need_exp_level_for_unlock = Info.GetNeedExpLevelForPack(pack_num);
		txt_need_exp_level.text = need_exp_level_for_unlock.ToString();

		// change box visibility
		Variables vars = Saver.Instance.vars;
		// Packs with no entry in lock_packs keep the label but leave lock, door and star as they
		// are.
		if ((pack_num - 1) >= vars.lock_packs.Count) {
			return;
		}
        if (vars.GetExpLevel() >= need_exp_level_for_unlock) {
            lock_obj.gameObject.SetActive(false);
            Color c = door.color;
            c.a = 0.0f;
            door.color = c;
            exp_level_star.SetActive(false);

		}
		else {
			lock_obj.gameObject.SetActive(true);
            Color c = door.color;
            c.a = 1.0f;
            door.color = c;
            exp_level_star.SetActive(true);
		}
	} // Init

    /// <summary>
    /// Alpha falls as 1 - elapsed/1s, e.g. 0.5 at half a second; the loop yields once more after
    /// reaching 0 before hiding the star.
    /// </summary>
    IEnumerator HideLock() {
        float hide_timer = 0;
        float hide_time = 1.0f;
        float t = 0.0f;

        while (true) {
            hide_timer += Time.deltaTime;
            t = hide_timer / hide_time;
            if (t > 1.0f) {
                t = 1.0f;
            }
            Color c = door.color;
            c.a = 1.0f - t;
            door.color = c;

            yield return null;
            if (t >= 1.0f) {
                break;
            }
        }
        exp_level_star.SetActive(false);
    }

} // AreaLock
