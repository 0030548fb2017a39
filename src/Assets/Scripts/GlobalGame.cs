/*
 * Holds static flags and a language code that choose game behaviour and target platform. Because
 * they are static, they last for the whole process, across scene loads, and any script can read or
 * change them without a reference. Nothing here sets them at runtime.
 */
using UnityEngine;

public class GlobalGame {
	public static bool is_test = false;
	public static bool is_editor = false;
	public static bool is_turning_level = true;

	public static bool load_sound_from_res = false;
	public static bool is_demo = false;
	public static bool is_show_wiki_after_find_subobject = false;

	public static bool save_with_player_prefs = true;

	public static bool load_langs_from_other_path = false;
	public static bool create_jewel_in_level = false;
	public static bool kongtest = false;

	public static bool playing_music = true;

	public static bool is_hero_move_on_attack = true;

	public static bool is_web_version = true;
	public static bool take_energy_before_play_level = true;
	/// <summary>
	/// Language code used by default.
	/// </summary>
	public static string lang = "en";
	public static bool use_screenshot = false;

    public static bool  open_treasury_on_global_map = true; 
    public static bool  open_treasury_by_energy = true; 
    /// <summary>
    /// Kongregate is on and Steam is off by default.
    /// </summary>
    public static bool  is_kongregate = true; 
    public static bool  is_steam = false; 
    public static bool  show_dialog_start_level_in_global_map = false; 
}
