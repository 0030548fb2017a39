/*
 * A level icon on the global map. Map code puts it into a completed state with stars, a pulsing
 * current state, a locked state, or a just-unlocked current state with a dropping lock. A click
 * must pass the scroll, energy, timer and lock checks. It then opens the start-level dialog or
 * loads the level, depending on a global flag. Update runs the start delay and animates the
 * current icon.
 */
using UnityEngine;

public class LevelRoom : ButtonBase {
	[HideInInspector]
	public bool is_clickable = true; // потому что иконка может быть не на своем месте
	public int level_num;

	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	public GameObject level_lock;
	public tk2dSprite fon;
	public tk2dSprite fon_dark;
	[SerializeField]
	private tk2dTextMesh txt_level_num;
	[SerializeField]
	private GameObject stars_gray;
	[SerializeField]
	private GameObject core;
	[SerializeField]
	private FxShowPopup[] fx_show_stars;

	private bool is_locked = false;
	private float start_play_time = 0.5f;
	private float start_play_timer = 0;

	private bool is_current = false;
	private float timer = 0;

	void OnMouseUpAsButton(){
		if (!is_clickable){
			return;
		}

		// проверяем скролит сейчас или нужно запускать уровень
		ScrollElement script_scroll = gameObject.GetComponent<ScrollElement>();
		if (script_scroll && script_scroll.scroll_manager.is_scrolling){
			return;
		}
		// end проверяем скролит сейчас или нужно запускать уровень

		Variables vars = Saver.Instance.vars;
		// With no energy left: if the bag holds any of the three foods, the hero dialog opens
		// flagged to show food, otherwise the energy shop opens.
		if (GlobalGame.take_energy_before_play_level && vars.energy <= 0){
			if (vars.have_inventory && (vars.GetBagItemIndex("bag_item_food_1") >= 0
			     || vars.GetBagItemIndex("bag_item_food_2") >= 0
			     || vars.GetBagItemIndex("bag_item_food_3") >= 0)){
				DialogHero dlg_hero = DialogManager.Instance.ShowDialog<DialogHero>("DialogHero", true);
				if (dlg_hero){
					dlg_hero.need_show_food = true;
				}
			}else{
				DialogManager.Instance.ShowDialog("DialogEnergyShop", true);	
			}
			return;
		}
		// Only reached with energy taken before play turned off, since the zero-energy case
		// returned above; the hearts blink instead.
		if (Saver.Instance.vars.energy <= 0){ // не хватает энергии
			if (EnergyPanel.Instance){
				EnergyPanel.Instance.BlinkLifes();
			}
			return;
		}
		if (start_play_timer > 0){ // таймер не закончыился
			return;
		}
		if (is_locked){ // уровень заблокирован
			return;
		}

		if (GlobalGame.show_dialog_start_level_in_global_map){
			// отображение диалога старта уровня и вход в локацию
			DialogStartLevel dlg = DialogManager.Instance.ShowDialog<DialogStartLevel>("DialogStartLevelOnGlobalMap", true);
			// Set is skipped for numbers outside levels_stars.
			if (dlg && level_num >= 0 && level_num < vars.levels_stars.Count){
				dlg.Set(level_num);
			}
		}else{
			// вход в локацию
			StartPlayLevel();
		}


	}

	private void StartPlayLevel(){
		// Loads the level only if the experience level allows it.
		if (Level.IsCanPlayLevelAtExpLevel(level_num)){
			DialogLoading.PlayLevel(level_num);
		}
	}

	public void SetStarsWithEffect(int stars){
		// fx_show_stars needs as many entries as stars shown, up to three.
		SetStars(stars);
		if (stars >= 1){
			fx_show_stars[0].Play();
		}
		if (stars >= 2){
			fx_show_stars[1].Play();
		}
		if (stars >= 3){
			fx_show_stars[2].Play();
		}
	}

	private void SetStars(int stars){
		star1.SetActive(false);
		star2.SetActive(false);
		star3.SetActive(false);
		if (stars >= 1){
			star1.SetActive(true);
		}
		if (stars >= 2){
			star2.SetActive(true);
		}
		if (stars >= 3){
			star3.SetActive(true);
		}
	}

	private void SetVisibleStars(bool visible){
		star1.SetActive(visible);
		star2.SetActive(visible);
		star3.SetActive(visible);
	}

	private void SetLock(bool isLocked){
		if (isLocked){
			is_locked = true;
			level_lock.SetActive(true);
			fon.gameObject.SetActive(false);
			fon_dark.gameObject.SetActive(true);
			fon_dark.color = new Color(0.5f, 0.5f, 0.5f);
			stars_gray.SetActive(false);
			txt_level_num.gameObject.SetActive(false);
		}else{
			is_locked = false;
			level_lock.SetActive(false);
			fon.gameObject.SetActive(true);
			fon_dark.gameObject.SetActive(false);
			stars_gray.SetActive(true);
			txt_level_num.gameObject.SetActive(true);
		}
	}

	public void SetLevelNum(int _level_num){
		level_num = _level_num;
		// The shown number is one-based.
		txt_level_num.text = (level_num + 1).ToString();
	}

	void Update () {
		if (start_play_timer > 0){
			start_play_timer += Time.deltaTime;
			// Once 0.5 s have passed, the level starts and the timer stops.
			if (start_play_timer >= start_play_time){
				start_play_timer = 0;
				StartPlayLevel();
			}
		}
		// проигрывает анимацию
		timer += Time.deltaTime;
		if (is_current){
			// Brightness swings between 0 and 0.1, and the core scale between 1 and 1.1 at triple
			// speed.
			float k = Mathf.Sin(timer);
			k = k * k * 0.1f;
			float k2 = Mathf.Sin(timer * 3);
			fon.color = new Color(k, k, k);
			core.transform.localScale = Vector3.one * (1 + k2 * k2 * 0.1f);
		}
	}

	public void SetCompleted(int stars, bool show_stars = true){
		SetLock(false);
		if (show_stars){
			SetVisibleStars(true);
			SetStars(stars);
			stars_gray.SetActive(true);
		}else{
			SetVisibleStars(false);
		}
		// Grey stars are shown whether or not real stars are.
		stars_gray.SetActive(true);
		is_current = false;
	}

	public void SetCurrent(){
		SetLock(false);
		SetVisibleStars(false);
		stars_gray.SetActive(false);
		is_current = true;
	}

	public void SetLocked(){
		SetVisibleStars(false);
		SetLock(true);
		is_current = false;
		stars_gray.SetActive(false);
	}

	public void SetUnlockedCurrentLevel(){ // уровень активирован но еще не просмотрен - без звезд, текущий
		SetLock(false);
		// SetLock(false) hid the lock; it is shown again with an FxDrop added, and each call adds
		// another one.
		level_lock.gameObject.SetActive(true); // гоу замок
		level_lock.AddComponent<FxDrop>(); // гоу замок
		SetVisibleStars(false);
		stars_gray.SetActive(false);
		is_current = true;
	}
}
