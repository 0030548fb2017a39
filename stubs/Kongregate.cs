// Stand-in for the Kongregate web portal API (sign-in, billing, score service), a host that is not
// rebuilt: never connected, a guest; a purchase is never paid (the request is only recorded);
// sign-in does nothing; scores sent are summed and said in the game's log.
using System.Collections.Generic;

public class Kongregate
{
	public static bool items_is_loaded;
	public static bool isConnected = false;
	public static bool isGuest = true;
	public static readonly List<string> purchases_requested = new List<string>();
	public static Kongregate instance = new Kongregate();

	public int scores;

	public static void PurchaseItem(string item_id) { purchases_requested.Add(item_id); }
	public static void ShowSignIn() { }
	public void AddScores(int score)
	{
		scores += score;
		UnityEngine.Debug.Log("Kongregate: score " + score + " sent (" + scores + " in all)");
	}

	internal static void Reset()
	{
		items_is_loaded = false;
		isConnected = false;
		isGuest = true;
		purchases_requested.Clear();
		instance = new Kongregate();
	}
}
