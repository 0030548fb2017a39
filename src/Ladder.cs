/*
 * Shows the level exit with the HUD's remaining steps and stars, refreshing them on every level
 * Step and locking the door once steps run out. OpenLadder shows the open sprite and drops a copy
 * of the lock that falls and is destroyed after 2 seconds. CloseLadder shows the lock with a popup
 * and a short shine, while CloseLadderFast shows it silently. door_lock_sprite is cached in Init
 * for the shine coroutine.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Ladder : LevelObject
{
	[SerializeField] GameObject dark_stars = null;
	[SerializeField] tk2dTextMesh txt_steps_left = null;
    [SerializeField] GameObject door_lock = null;
    [SerializeField] FxPopup fx_door_lock_popup = null;
    tk2dSprite door_lock_sprite = null;

    private void UpdateStarsAndSteps()
    {
        int steps_left = Hud.Instance.steps_left;
        int stars_left = Hud.Instance.stars_left;

        txt_steps_left.text = string.Empty;
		
        // The counter is left blank at zero or below.
        if(steps_left > 0)
        {
            txt_steps_left.text = steps_left.ToString();
        }

        for (int i = 0; i < stars_step_left.Count; ++i)
        {
            // Star i shows when stars_left is at least i + 1; with 2 stars left and 3 icons, the
            // first two show.
            stars_step_left[i].SetActive(stars_left >= i + 1);
        }

        if (steps_left <= 0)
        {
            // This runs again on each later Step while steps_left stays at zero or below.
            CloseLadder();
        }

    }
    [SerializeField] private List<GameObject> stars_step_left = new List<GameObject>();

    public override void Init()
    { 
        base.Init();

        door_lock_sprite = door_lock.GetComponent<tk2dSprite>();
        door_lock.SetActive(false);
    }

    public override void Step()
    {
        base.Step();

        UpdateStarsAndSteps();
    }

    public void OpenLadder()
    {
        sprite.SetSprite("Ladder");
        SoundManager.Instance.PlaySound("Door");
        SoundManager.Instance.PlaySound("Beads");

        // A copy falls away, so the original lock object stays in place, hidden, for a later
        // CloseLadder.
        GameObject new_door_lock = Instantiate(door_lock, door_lock.transform.position, Quaternion.identity) as GameObject;

        if (new_door_lock)
        {
            new_door_lock.transform.SetParent(door_lock.transform.parent);
            new_door_lock.transform.localPosition = door_lock.transform.localPosition;

            new_door_lock.AddComponent<FxDrop>();
            DestroyByTimer destroy_by_timer = new_door_lock.AddComponent<DestroyByTimer>();

            if (destroy_by_timer)
            {
                destroy_by_timer.time = 2.0f;
            }
        }

        door_lock.SetActive(false);

        int steps_left = Hud.Instance.steps_left;

        txt_steps_left.text = string.Empty;

        // Unlike UpdateStarsAndSteps, a count of 0 is shown here.
        if (steps_left >= 0)
        {
            txt_steps_left.text = steps_left.ToString();
        }
    }

    public void CloseLadder()
    {
        SoundManager.Instance.PlaySound("close_lock");

        sprite.SetSprite("Door");
        door_lock.SetActive(true);

        fx_door_lock_popup.Play();

        StartCoroutine(DoorLockFxShinePlayOnce());
    }

    public void CloseLadderFast()
    {
        sprite.SetSprite("Door");
        door_lock.SetActive(true);
    }

    IEnumerator DoorLockFxShinePlayOnce()
    {
        float timer = 0f;
        float time = 0.7f;

        while (true)
        {
            timer += Time.deltaTime;
            float t = timer / time;
            if (t > 1f) t = 1f;

            // Brightness follows half a cosine wave scaled by 0.3: 0 at t 0, peaking at 0.3 at t
            // 0.5 (0.35 s), and back to 0 at t 1.
            float bright = (1f - (1f + Mathf.Cos(t * Mathf.PI * 2f)) / 2f) * 0.3f;
            door_lock_sprite.color = new Color(bright, bright, bright);

            // The frame with t at 1 is drawn before the loop ends, so the final brightness is
            // applied.
            yield return null;

            if (t >= 1f)
            {
                break;
            }

        }
    }
}
