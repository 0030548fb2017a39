/*
 * Plain data holder for one good with its count and lists of price ids and price counts.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfoCollection
{
	public string good_id = string.Empty;
	public int good_count = 1;
	public List<string> prices_ids = new List<string>();
	public List<int> prices_counts = new List<int>();
} // InfoCollection
