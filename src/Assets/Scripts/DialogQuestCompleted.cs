/*
 * Shows a quest-completed popup. Set fills the name and description from the quest's index in the
 * saved quest list. Finishing the show awards one diamond and starts an elastic pop-in of the
 * check mark that lasts check_time seconds.
 */
using UnityEngine;

public class DialogQuestCompleted : DialogBase
{
    public tk2dSprite icon;
    public tk2dSprite check;
    public tk2dTextMesh txt_name;
    public tk2dTextMesh txt_desc;
    
    public void Set(string id)
    {
        check.gameObject.SetActive(true);
        // The check is reset to zero scale even when the quest id is not found and the texts are
        // left unchanged.
        check.transform.localScale = Vector3.zero;
        
        int c = -1;
        Variables variables = Saver.Instance.vars;
        for (int i = 0; i < variables.quests_id.Count; i++)
        {
            if (variables.quests_id[i] == id)
            {
                c = i;
                break;
            }
        }

        if (c == -1) return;

        txt_name.text = Langs.Instance.GetWord(id);
        // The localized "_desc" text is used as a format string, and the quest's needed count
        // fills its placeholder.
        txt_desc.text = string.Format(Langs.Instance.GetWord(id + "_desc"), variables.quests_need_count[c]);
    }
    
    public override void Show()
    {
        base.Show();

        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlaySound("level_completed");
        }
    }

    protected override void FinishShow()
    {
        base.FinishShow();
        
        // A small non-zero value is enough to pass the check_timer > 0 test in UpdateDialog and
        // start the animation.
        check_timer = 0.001f;

        // Every FinishShow adds one diamond, so showing this dialog twice awards two.
        Saver.Instance.vars.diamonds++;
    }
    
    protected override void UpdateDialog()
    {
        base.UpdateDialog();

        if (check_timer > 0)
        {
            check_timer += Time.deltaTime;

            // t is clamped at 1, so the check settles at full scale once check_time (1 second) has
            // passed.
            float t = check_timer / check_time;
            if (t > 1) t = 1;
            check.transform.localScale = Vector3.one * Easing.EaseOutElastic(t, 0, 1, 1, 1, 1);
        }
    }

    float check_timer = 0;
    float check_time = 1;
}
