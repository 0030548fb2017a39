/*
 * Shows a level result with stars, gained experience and collected jewels. The caller runs Set
 * with the old and new star counts before the dialog finishes showing. Set lights the star
 * objects, shows stars the player already had without animation and stores the experience to add.
 * FinishShow then animates only the newly earned stars and starts the experience fill. When the
 * result first reaches three stars, a chest reward dialog opens after about two seconds or on the
 * first button press, whichever comes first.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogLevelCompleted : DialogBase
{
	[SerializeField] private GameObject star1;
	[SerializeField] private GameObject star2;
	[SerializeField] private GameObject star3;
	[SerializeField] private List<FxGetStar> fx_get_stars = new List<FxGetStar>();
	[SerializeField] private tk2dTextMesh txt_add_exp;
	[SerializeField] private ExpPanel exp_panel;
	[SerializeField] private tk2dSprite glow;
	[SerializeField] private Transform jewels_pos;

	private int old_stars;
	private int stars;
	private float for_add = 0;
	private float glow_timer = 0;

	private bool need_open_chest = false;
	private bool chest_is_opened = false;
	private float show_chest_delay = 2.0f;

	private void Start()
	{
		// Temporary value; FinishShow replaces it with a delay based on the star count.
		exp_panel.adding_delay = 1.5f;

		// The jewels panel is built only when the level collected jewels, and is parented to
		// jewels_pos.
		if(Saver.Instance.vars.level_jewels.Count > 0)
		{
			GameObject gObj = Level.Instance.CreateGameObject("JewelsPanel", jewels_pos.position);
			JewelsPanel panel_jewels = null;
			if(gObj) 
				panel_jewels = gObj.GetComponent<JewelsPanel>();
			if(panel_jewels)
			{
				panel_jewels.transform.parent = jewels_pos;
				panel_jewels.Set(Saver.Instance.vars.level_jewels);
			}
		}
	}

	public override void Show ()
	{
		base.Show ();
	}

	protected override void FinishShow ()
	{
		base.FinishShow ();
		// The experience fill waits for the star effects; with 3 stars it starts after 0.4 * 3 +
		// 1.0 = 2.2 s.
		exp_panel.adding_delay = 0.4f * stars + 1.0f;
		exp_panel.StartAddingExp(for_add);
		int iter = 0;
		for(int i = 0; i < fx_get_stars.Count; i++)
		{
			// Only newly earned stars animate; going from 1 to 3 stars plays indices 1 and 2 at
			// delays 0 and 0.3 s.
			if(i + 1 > old_stars && i < stars)
			{
				fx_get_stars[i].Show(iter * 0.3f);
				iter++;
			}
		}
		SoundManager.Instance.PlaySound("level_completed");
	}

	public void Set(int _old_stars, int _stars, int _exp, int _exp_level, int _add_exp)
	{
		old_stars = _old_stars;
		stars = _stars;
		// The chest is offered only when this result crosses into three stars, not when three were
		// already held.
		if(old_stars < 3 && stars >= 3)
		{
			need_open_chest = true;
		}
		star1.SetActive(false);
		star2.SetActive(false);
		star3.SetActive(false);
		if(stars >= 1)
			star1.SetActive(true);
		if(stars >= 2)
			star2.SetActive(true);
		if(stars >= 3)
			star3.SetActive(true);
		for(int i = 0; i < fx_get_stars.Count && i < old_stars; i++)
		{
			fx_get_stars[i].ShowFast();
		}

		for_add = _add_exp;
		txt_add_exp.text = "+" + for_add.ToString();

		exp_panel.Set(_exp, _exp_level);
	}

	protected override void UpdateDialog ()
	{
		base.UpdateDialog ();
		glow_timer += Time.deltaTime;
		// The glow swings back and forth within ±15 degrees.
		glow.transform.eulerAngles = new Vector3(0, 0, Mathf.Sin(glow_timer * 0.5f) * 15.0f);

		if(need_open_chest && !chest_is_opened)
		{
			if(show_chest_delay > 0)
			{
				show_chest_delay -= Time.deltaTime;
				// Fires once, when the countdown first goes below zero; chest_is_opened then
				// blocks any repeat.
				if(show_chest_delay < 0)
				{
					chest_is_opened = true;
					DialogManager.Instance.ShowDialog("DialogChestReward", true);
				}
			}
		}
	}

	public override void ButtonPressByName (string btn_name)
	{
		// While a chest is pending, the first press only opens it and the pressed button's own
		// action is dropped.
		if(need_open_chest && !chest_is_opened)
		{
			chest_is_opened = true;
			DialogManager.Instance.ShowDialog("DialogChestReward", true);
			return;
		}

		base.ButtonPressByName (btn_name);

		switch(btn_name)
		{
		case "btn_restart":
			Level.Instance.Restart();
			break;
		case "btn_levels":
		case "btn_next_level":
			Level.Instance.QuitToLevels();
			break;
		}
		// Every handled press, including names not listed above, closes the dialog.
		Close();
	}
}
