/*
 * Shows a loading dialog with a random character sprite, then switches scenes once the dialog
 * finishes showing. PlayLevel and LoadLevel store the target in static fields, clear every open
 * dialog and open this one. FinishShow later reads those fields to pick the scene. The static
 * fields are the only link between the static entry points and the dialog instance, so they must
 * be set before ShowDialog is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogLoading : DialogBase
{
	/// <summary>
	/// Holds -1 when no numbered level is pending. FinishShow resets it to -1 after handing the
	/// number to Level.
	/// </summary>
	public static int loading_level_num 					= -1;
	public static string loading_screen 					= "";

	public static string load_level_name 					= "";
	

	[SerializeField] tk2dTextMesh txtw;
	[SerializeField] tk2dSprite sprite;
	[SerializeField] GameObject core;
	
	public override void Show ()
	{
		base.Show ();

		List<string> objects = new List<string>();
		objects.Add("Hero");
		objects.Add("Web");
		objects.Add("Door");
		objects.Add("Torchlight");
		objects.Add("AngryRock");
		objects.Add("ElixirLife");
		objects.Add("PotionLife");
		objects.Add("Hammer");
		objects.Add("Key");
		objects.Add("Gold");
		objects.Add("Boots");
		objects.Add("Shield");
		objects.Add("Chest");
		objects.Add("AngryTree");
		objects.Add("GooMax");
		objects.Add("GooMin");
		objects.Add("Spider");
		objects.Add("Bat");
		objects.Add("Skeleton");
		objects.Add("Sentry");
		objects.Add("Snake");

		// Random.Range with int arguments excludes the upper bound, so with 21 names the index
		// runs from 0 to 20.
		sprite.SetSprite(objects[Random.Range(0, objects.Count)]);

		if(loading_screen != "")
		{
			txtw.gameObject.SetActive(false);
		}
	}

	public override void Hide ()
	{
		base.Hide ();

		Fade f = DialogManager.Instance.start_fade;
		if(loading_screen != "")
		{
			f.SetWork(1, 0, 0.3f);
		}
	}
	
	public static void PlayLevel(int level_num)
	{
		loading_level_num = level_num;
		load_level_name = "Level";

		DialogManager.Instance.DestroyAllDialogs();
		DialogManager.Instance.ShowDialog("DialogLoading", true);
	}

	public static void LoadLevel(string _load_level_name)
	{
		load_level_name = _load_level_name;

		DialogManager.Instance.DestroyAllDialogs();
		DialogManager.Instance.ShowDialog("DialogLoading", true);
	}

	public static void ShowScreen(string screen)
	{

	}

	protected override void FinishShow ()
	{
		base.FinishShow();

		// A numbered level is loaded only if PlayLevel set both fields. LoadLevel("Level") without
		// a pending number falls to the next branch and loads the scene without setting
		// Level.play_level_num.
		if(load_level_name == "Level" && loading_level_num != -1)
		{
			Level.play_level_num = loading_level_num;
			loading_level_num = -1;
			Application.LoadLevel(load_level_name);
		}
		else if(load_level_name != "")
		{
			Application.LoadLevel(load_level_name);
		}

		// When a loading screen name is set, the dialog clears it and closes itself here instead
		// of waiting for the new scene.
		if(loading_screen != "")
		{
			loading_screen = "";
			Close();
		}
	}
}
