/*
 * Start-of-level dialog used on the global map. Set shows the level number and earned stars and
 * chooses which door graphic to display. The play button spends energy and hands the level to the
 * loading dialog. Set must run before any button press, since PlayLevel and the energy check use
 * the stored level_num. The resource panel is instantiated from its own prefab once the show
 * animation ends and is deactivated in Hide.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DialogStartLevelOnGlobalMap : DialogBase {
	
	[SerializeField]private tk2dTextMesh txt_title;
	
	[SerializeField]private GameObject btn_play;
	
	[SerializeField]private Transform bonuses_panel;
    [SerializeField]private GameObject pref_bonus_start_level;
    [SerializeField]private GameObject pref_res_panel;
	[SerializeField]private GameObject stars_panel;
	[SerializeField]private List<GameObject> stars = new List<GameObject>();
	[SerializeField]private Transform energy_pos;

	[SerializeField]private GameObject door_play;
	[SerializeField]private GameObject door_replay;
	private ResPanel res_panel;
	
	private List<BonusStartLevel> bonuses = new List<BonusStartLevel>();
	
	private int level_num = -1;
	/// <summary>
	/// Stays -1 when level_num is outside levels_stars; then no star is lit and the star panel is
	/// hidden.
	/// </summary>
	private int stars_left = -1;
	
	void Start () {
	}
	
	public void Set(int _level_num){
		Variables vars = Saver.Instance.vars;
		level_num = _level_num;
		
		txt_title.text = Langs.Instance.GetWord("level") + " " + (level_num+1).ToString();
        if (level_num >= 0 && level_num < vars.levels_stars.Count)
        {
            stars_left = vars.levels_stars[level_num];
		}
		// Lights the first stars_left icons: with 2 stars and 3 icons, icons 0 and 1 show and icon
		// 2 hides.
		for(int i = 0; i < stars.Count; i ++){
			if(i + 1 <= stars_left){
				stars[i].SetActive(true);
			} else {
				stars[i].SetActive(false);
			}
		}
		if(stars_left <= 0){
			stars_panel.SetActive(false);
		}
		door_play.SetActive(false);
		door_replay.SetActive(false);

        var fin_ids = new List<string>();
		
		// Lays out each listed booster in a row centred on the panel at 140 px spacing, raised by
		// 50 when the level has zero stars.
		for(int i = 0; i < fin_ids.Count; i ++){
			GameObject gm = Instantiate(pref_bonus_start_level,new Vector3(0,0,0),Quaternion.identity) as GameObject;
			BonusStartLevel bonus_start_level = null;
			if(gm){
				bonus_start_level = gm.GetComponent <BonusStartLevel>();
			}
			if(bonus_start_level){
				gm.transform.parent = bonuses_panel.transform;
				Vector3 pos = new Vector3(0,0,0);
				pos.x = (140*i) - (fin_ids.Count*140/2) + 70;
                if (stars_left == 0)
                {
                    pos.y = 50;
                }
				gm.transform.localPosition = pos;
				
				bonus_start_level.Set(fin_ids[i]);
				bonuses.Add(bonus_start_level);
			}
		}

        // With an empty booster list, the play door marks a level with no stars recorded and the
        // replay door marks a starred one.
        if(fin_ids.Count <= 0){
            if(stars_left <= 0){
                door_play.SetActive(true);
            } else {
                door_replay.SetActive(true);
            }
		}
	}
	
	/// <summary>
	/// True when the level holds at least one object of type Door.
	/// </summary>
	private bool FindDoors(){
		List<LevelObject> objs = Level.Instance.GetLevelObjects("Door");
		return (objs.Count > 0);
	}
	
	/// <summary>
	/// True as soon as any level object is flagged as a monster.
	/// </summary>
	private bool FindMonsters(){
		List<LevelObject> objs = Level.Instance.GetLevelObjects();
		foreach(LevelObject obj in objs){
			if(obj.is_monster){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Free-cell search: every cell starts true, each object's cell is cleared, and any cell still
	/// true means there is room.
	/// </summary>
	private bool FindFreePlace(){
		Level lvl = Level.Instance;
		Array2d arr = new Array2d();
		arr.Init(lvl.width,lvl.height);
		for(int i = 0; i < lvl.width; i ++){
			for(int j = 0; j < lvl.height; j ++){
				arr.Set(i,j,true);
			}
		}
		List<LevelObject> objs = lvl.GetLevelObjects();
		foreach(LevelObject obj in objs){
			arr.Set(obj.X, obj.Y, false);
		}
		for(int i = 0; i < lvl.width; i ++){
			for(int j = 0; j < lvl.height; j ++){
				object obj = arr.Get(i,j);
				if(obj != null && (bool)obj){
					return true;
				}
			}
		}
		return false;
	}
	
	private void PlayLevel()
    {
		// Loading starts only when the level is playable at the player's experience level;
		// otherwise the call does nothing.
		if(Level.IsCanPlayLevelAtExpLevel(level_num)){
            DialogLoading.PlayLevel(level_num);
		}
	}
	
	public override void ButtonPressByName(string btn_name){
		
		base.ButtonPressByName(btn_name);
		
		Variables vars = Saver.Instance.vars;
		
		switch(btn_name){
		case "btn_play":
			if(GlobalGame.take_energy_before_play_level){
				if(vars.energy > 0){
					//play
					if(Level.IsCanPlayLevelAtExpLevel(level_num)){
						vars.ChangeEnergy(-1);
					}
					PlayLevel();
					Close();
				} else {
					// Without energy, owned food opens the hero dialog set to show food; with no
					// food, the energy shop opens.
					if(vars.have_inventory && (
						(vars.GetBagItemIndex("bag_item_food_1")>=0) ||
						(vars.GetBagItemIndex("bag_item_food_2")>=0) ||
						(vars.GetBagItemIndex("bag_item_food_3")>=0)
					)){
						DialogHero dh = DialogManager.Instance.ShowDialog<DialogHero>("DialogHero",true);
						if(dh){
							dh.need_show_food = true;
						}
					} else {
						DialogManager.Instance.ShowDialog("DialogEnergyShop",true);
					}
				}
			} else {
				PlayLevel();
				Close();
			}
			break;
		case "btn_quit":
            // Without energy mode, quitting always asks for confirmation; with it, only when
            // jewels have been collected.
            if(GlobalGame.take_energy_before_play_level){
                if(vars.level_jewels.Count > 0){
                    DialogManager.Instance.ShowDialog("DialogQuitToMap",true);
                } else {
                    Level.Instance.QuitToLevels();
                }
            } else {
                DialogManager.Instance.ShowDialog("DialogQuitToMap",true);
            }
			break;
		}
	}
	
	protected override void FinishShow (){
		base.FinishShow ();
		ShowResPanel();
	}
	
	public override void Hide (){
		base.Hide ();
        res_panel.gameObject.SetActive(false);
	}
	
	private void ShowResPanel(){
		// The panel is parented to the dialog and placed at energy_pos in local space, which
		// replaces the world position given to Instantiate.
		GameObject gm = Instantiate(pref_res_panel,energy_pos.localPosition,Quaternion.identity) as GameObject;
		if(gm){
			gm.transform.parent = gameObject.transform;
			gm.transform.localPosition = energy_pos.localPosition;
			res_panel = gm.GetComponent<ResPanel>();
		}
	}
}
