/*
 * Daily reward screen. On Show it builds one floor per anchor in floors_pos, opens and labels the
 * floors for days already collected, and parks the hero on the last of them. When the show
 * animation ends, FinishShow highlights the floor for the current combo day, reveals its rewards
 * and starts the hero walking there from the previous floor. The walk advances in UpdateDialog, so
 * it progresses only once the dialog is idle.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogDailyReward : DialogBase {

    public static int day = 0;

    [SerializeField]
    private GameObject hero;

    [SerializeField]
    private List<GameObject> floors_pos = new List<GameObject>();

    private List<DailyFloor> daily_floors = new List<DailyFloor>();

    [SerializeField]
    private GameObject pref_daily_floor;

    [SerializeField]
    private GameObject core;

    private Vector3 hero_move_start = Vector3.zero;
    private Vector3 hero_move_finish = Vector3.zero;
    private float hero_move_timer = 0;
    private float hero_move_time = 0;

    public override void Show()
    {
        base.Show();

        int day_combo = Saver.Instance.vars.reward_days_combo;

        for (int i = 0; i < floors_pos.Count; i++) {
            Vector3 pos = floors_pos[i].transform.position;
            GameObject floor = Instantiate(pref_daily_floor, pos, Quaternion.identity) as GameObject;
            DailyFloor df = null;
            if (floor) {
                df = floor.GetComponent<DailyFloor>();
            }
            if (df) {
                daily_floors.Add(df);
                df.transform.SetParent(floors_pos[i].transform);
                df.transform.localPosition = Vector3.zero;
            }
        }

        for (int i = 0; i < daily_floors.Count; i++)
        {
            // Days are numbered from 1, so floor i holds day i + 1.
            daily_floors[i].CreateDailyRewards(i + 1);
            daily_floors[i].CloseAllChests();
            // Floors below the combo count are already collected, so with combo 2, floors 0 and 1
            // show open chests and labels 1 and 2.
            if (i < day_combo)
            {
                daily_floors[i].OpenAllChests();
                daily_floors[i].SetTxtDayN(1, 1, 1, (i + 1).ToString());
            }
            else {
                daily_floors[i].SetTxtDayN(0, 0, 1, string.Empty);
            }
        }

        // Here from and to are equal, so this only places the hero: on the last collected floor,
        // or on the first floor when the combo is 0.
        if (day_combo - 1 >= 0)
        {
            Vector3 from = daily_floors[day_combo - 1].hero_pos.transform.position;
            Vector3 to = daily_floors[day_combo - 1].hero_pos.transform.position;
            SetHeroMove(from, to, 0.1f);
        } else if (daily_floors.Count > 0) {
            Vector3 from = daily_floors[0].hero_pos.transform.position;
            Vector3 to = daily_floors[0].hero_pos.transform.position;
            SetHeroMove(from, to, 0.1f);
        }
    }

    protected override void FinishShow()
    {
        base.FinishShow();

        int day_combo = Saver.Instance.vars.reward_days_combo;

        // The current day's floor is index day_combo, so combo 2 highlights floor 2, labelled 3.
        // The bounds check skips this once the combo reaches the floor count.
        if (day_combo >= 0 && day_combo < daily_floors.Count)
        {
            daily_floors[day_combo].SetFade(0.75f, 0, 1);
            daily_floors[day_combo].SetTxtDayN(0, 1, 1, (day_combo + 1).ToString());
            daily_floors[day_combo].ShowRewards(1);

            if (day_combo - 1 >= 0)
            {
                Vector3 from = daily_floors[day_combo - 1].hero_pos.transform.position;
                Vector3 to = daily_floors[day_combo].hero_pos.transform.position;
                // This 0.5 s walk replaces the placement move set in Show. On day one there is no
                // previous floor, so the hero stays where Show put it.
                SetHeroMove(from, to, 0.5f);
            }
        }
    }

    protected override void UpdateDialog()
    {
        base.UpdateDialog();
        UpdateHeroMove();
    }

    public void SetHeroMove(Vector3 st, Vector3 fn, float tm)
    {
        hero_move_start = st;
        hero_move_finish = fn;
        hero_move_time = tm;
        hero_move_timer = 0;
    }

    private void UpdateHeroMove() {
        
        // A zero time means no move is in progress, and it is set back to zero when a move
        // completes.
        if (hero_move_time <= 0) return;

        hero_move_timer += Time.deltaTime;
        float progress = hero_move_timer / hero_move_time;
        if (progress > 1) progress = 1;

        // Linear interpolation, so 0.25 s into a 0.5 s move puts the hero halfway.
        Vector3 pos = hero_move_start + (hero_move_finish - hero_move_start) * progress;
        hero.transform.position = pos;

        if (progress >= 1) {
            hero_move_time = 0;
        }
    }
    
    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);
        switch (btn_name) {
            case "btn_close":
                Close();
                break;
        }
    }
}
