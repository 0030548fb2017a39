/*
 * Builds InfoLevel descriptions, which are lists of named objects placed on grid cells, either
 * from a fixed hand-placed layout or at random. Each public Get method replaces the shared
 * info_level field with a new InfoLevel and fills it through AddInfoObject. GetRandomLevel marks
 * walls on a value grid, where 0 is a free cell, 2 is a wall and 1 is a cell next to a wall that
 * later picks skip, and then exports the cells still holding 2. GetRandomLevel2 draws cells
 * without repeats from the free places reported by the Level singleton. GetRandomLevel3 returns an
 * empty level.
 */
using UnityEngine;
using System.Collections.Generic;

public class GenerationLevel {
	InfoLevel info_level;

	/// <summary>
	/// Fixed layout with hard-coded x and y cell coordinates; walls fill column 3 except row 2,
	/// where the Door sits.
	/// </summary>
	public InfoLevel GetTestLevel() {
		info_level = new InfoLevel ();
		AddInfoObject ("Hero", 0, 0);
		AddInfoObject ("Ladder", 1, 0);
		AddInfoObject ("PotionLife", 2, 0);
		AddInfoObject ("Bat", 4, 0);
		AddInfoObject ("GooMax", 0, 1);
		AddInfoObject ("GooMin", 1, 1);
		AddInfoObject ("Torchlight", 5, 1);
		AddInfoObject ("Door", 3, 2);
		AddInfoObject ("Gold", 1, 3);
		AddInfoObject ("Sentry", 2, 3);
		AddInfoObject ("Wall", 3, 0);
		AddInfoObject ("Wall", 3, 1);
		AddInfoObject ("Wall", 3, 3);
		AddInfoObject ("Wall", 3, 4);
		AddInfoObject ("BrokenWall", 0, 3);
		AddInfoObject ("Snake", 3, 5);
		AddInfoObject ("AngryTree", 1, 4);
		AddInfoObject ("Key", 1, 2);
		AddInfoObject ("Skeleton", 4, 3);
		AddInfoObject ("ScrollMeteorit", 5, 0);
		AddInfoObject ("Hammer", 5, 2);
		AddInfoObject ("Trader", 5, 3);
		return info_level;
	}

	Array2d map;
	/// <summary>
	/// Marks the cell as wall (2) and, with equal chance, either its four diagonal or its four
	/// orthogonal neighbours as 1, so GetRandomFreePlace(0) no longer offers them.
	/// </summary>
	void SetWall(int x, int y) {
		map.Set (x, y, 2);
		if (Random.value < 0.5f) {
			map.Set (x-1, y-1, 1);
			map.Set (x+1, y+1, 1);
			map.Set (x-1, y+1, 1);
			map.Set (x+1, y-1, 1);
		} else {
			map.Set (x, y-1, 1);
			map.Set (x, y+1, 1);
			map.Set (x-1, y, 1);
			map.Set (x+1, y, 1);
		}
	}
	/// <summary>
	/// Scans the whole grid for cells equal to place_type, skipping null cells, and returns one at
	/// random; returns (-1,-1) when none match, which callers detect with x &gt;= 0.
	/// </summary>
	Vector2 GetRandomFreePlace(int place_type) {
		List<Vector2> places = new List<Vector2> ();
		for (int i=0; i<map.width; i++) {
			for (int j=0; j<map.height; j++) {
				object place = map.Get (i, j);
				if ((place != null) && (((int)place == place_type))) {
					places.Add(new Vector2(i, j));
				}
			}
		}
		Vector2 place2 = Vector2.one*(-1);
		if (places.Count > 0) {
			place2 = places[Random.Range(0, places.Count)];
		}
		return place2;
	}
	public InfoLevel GetRandomLevel() {
		info_level = new InfoLevel ();
		map = new Array2d ();
		int w = Level.Instance.width;
		int h = Level.Instance.height;
		map.Init (w, h);
		for (int i=0; i<map.width; i++) {
			for (int j=0; j<map.height; j++) {
				map.Set(i, j, 0);
			}
		}
		// Up to 20 wall attempts; once no cell holds 0, the remaining attempts place nothing.
		int num_walls = 20;
		for (int i=0; i<num_walls; i++) {
			Vector2 pos = GetRandomFreePlace(0);
			if (pos.x >= 0) {
				SetWall((int)pos.x, (int)pos.y);
			}
		}

		for (int i=0; i<map.width; i++) {
			for (int j=0; j<map.height; j++) {
				// The cast is only valid because every cell was set to 0 above.
				if ((int)map.Get(i, j) == 2) {
					info_level.objects.Add(new InfoObject("Wall", i, j));
				}
			}
		}
		return info_level;
	}

	List<Vector2> free_places = new List<Vector2> ();
	public InfoLevel GetRandomLevel2() {
		info_level = new InfoLevel ();
		Level level = Level.Instance;
		// free_places is shared with PutDownLevelObject, which removes each cell it uses.
		free_places = level.GetFreePlaces ();
		// The Hero is placed first, so it gets a cell whenever any are free.
		PutDownLevelObject ("Hero");
		// Random.Range with ints excludes the maximum: 5 to 9 walls here, then 4 or 5 enemies and
		// 4 or 5 items.
		int num_walls = Random.Range (5, 10);
		for (int i=0; i<num_walls; i++) {
			PutDownLevelObject ("Wall");
		}
		int num_enemies = Random.Range (4, 6);
		for (int i=0; i<num_enemies; i++) {
			List<string> str = new List<string>(); 
			str.Add("GooMin");
			str.Add("GooMax");
			str.Add("Spider");
			str.Add("Skeleton");
			str.Add("Bat");
			str.Add("Snake");
			str.Add("AngryTree");
			PutDownLevelObject (str[Random.Range(0, str.Count)]);
		}
		int num_items = Random.Range (4, 6);
		for (int i=0; i<num_items; i++) {
			List<string> str = new List<string>(); 
			str.Add("Gold");
			str.Add("PotionLife");
			str.Add("ScrollMeteorit");
			PutDownLevelObject (str[Random.Range(0, str.Count)]);
		}
		return info_level;
	}

	/// <summary>
	/// Removing the chosen index keeps two objects from sharing a cell; when the list runs out it
	/// returns false and the object is simply left out.
	/// </summary>
	bool PutDownLevelObject(string obj_name) {
		if (free_places.Count <= 0) {
			return false;
		}
		int num = Random.Range (0, free_places.Count);
		AddInfoObject (obj_name, (int)free_places [num].x, (int)free_places [num].y);
		free_places.RemoveAt (num);
		return true;
	}

	public InfoLevel GetRandomLevel3() {
		info_level = new InfoLevel ();
		return info_level;
	}

	InfoObject AddInfoObject(string obj_name, int x, int y) {
		InfoObject inf_o = new InfoObject (obj_name, x, y);
		info_level.objects.Add (inf_o);
		return inf_o;
	}
}
