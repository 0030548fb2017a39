/*
 * Builds random level layouts as InfoLevel object lists on a grid whose size comes from
 * Level.Instance. Each public generator starts a fresh InfoLevel and calls InitMap, then places
 * objects. Every placement records an InfoObject and marks its cell 1, so later random picks skip
 * it, because they only take cells holding 0. On the grid, 0 means free, 1 means taken or next to
 * a wall, and 99 means wall. The wall helpers keep walls from touching and use a flood fill to
 * refuse a wall that would split the free cells into separate areas.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RandGenMap
{
	private int width;
	private int height;
	/// <summary>
	/// Working grid for the current generation; GetMap reads a null cell as 0.
	/// </summary>
	private Array2d map;
	/// <summary>
	/// Replaced by each public generator, so an InfoLevel already returned is not changed by later
	/// calls here.
	/// </summary>
	private InfoLevel info_level;
	
	public InfoLevel GetTreasuryLevel()
	{
		this.info_level = new InfoLevel();
		
		this.InitMap();
		
		// Set fires
		this.SetObject("DecorTorch", 0, 0);
		this.SetObject("DecorTorch", 0, this.height - 1);
		this.SetObject("DecorTorch", this.width - 1, 0);
		this.SetObject("DecorTorch", this.width - 1, this.height - 1);
		
		for (int x = 1; x <= 4; x++)
		{
			for (int y = 1; y <= 4; y++)
			{
				// Jewel or nothing
				float c = 40.0f;
				// Random.value lies in [0, 1], so after scaling by 100 the cell stays empty 40% of
				// the time.
				if (UnityEngine.Random.value * 100.0f < c)
				{
					continue;
				}
				
				c = 70.0f; // Additional probability value diamond
				// Cells that pass get a Jewel 70% of the time and a Diamond 30%. Overall that is
				// 0.6 × 0.7 = 42% and 0.6 × 0.3 = 18%, so the 16 inner cells average about 6.7
				// jewels and 2.9 diamonds.
				if (UnityEngine.Random.value * 100.0f < c)
				{
					this.SetObject("Jewel", x, y);
				}
				else
				{
					this.SetObject("Diamond", x, y);
				}
			}
		}
		
		// Set hero
		this.SetObject("Hero");
		
		// Create random bones
		int count = UnityEngine.Random.Range(5, 10);
		// Integer Random.Range excludes its upper bound, so count is 5 to 9. A bone that finds no
		// free cell is dropped.
		for (int i = 0; i < count; i++)
		{
			this.SetObject("Bones");
		}
		
		return this.info_level;
	}
	
	/// <summary>
	/// Places a fixed set of 30 objects, each on a random free cell through the one-argument
	/// SetObject. Once no cell holds 0, the remaining objects are skipped without notice, so
	/// earlier calls in this list take priority.
	/// </summary>
	public InfoLevel GetInfoLevel()
	{
		this.info_level = new InfoLevel();
		
		this.InitMap();
		
		this.SetObject("Hero");
		
		this.SetObject(LevelObject.Item_Key);
		
		this.SetObject(LevelObject.Item_ScrollMeteorit);
		this.SetObject(LevelObject.Item_Shield);
		
		this.SetObject(LevelObject.Item_ScrollPush);
		this.SetObject(LevelObject.Item_ScrollPush);
		this.SetObject(LevelObject.Item_ScrollPush);
		this.SetObject(LevelObject.Item_ScrollPush);
		
		this.SetObject(LevelObject.Item_AngryRock);
		this.SetObject(LevelObject.Item_Boots);
		this.SetObject(LevelObject.Item_ElixirLife);
		this.SetObject(LevelObject.Item_Gold);
		this.SetObject(LevelObject.Item_Gold);
		this.SetObject(LevelObject.Item_Hammer);
		this.SetObject(LevelObject.Item_PotionLife);
		this.SetObject(LevelObject.Item_Torchlight);
		
		this.SetObject(LevelObject.Monster_Spider);
		this.SetObject(LevelObject.Monster_GooMax);
		this.SetObject(LevelObject.Monster_Snake);
		this.SetObject(LevelObject.Monster_AngryTree);
		this.SetObject(LevelObject.Monster_Skeleton);
		this.SetObject(LevelObject.Monster_Bat);
		
		this.SetObject(LevelObject.Other_Price);
		this.SetObject(LevelObject.Other_Ladder);
		this.SetObject(LevelObject.Other_Door);
		this.SetObject(LevelObject.Other_Chest);
		this.SetObject(LevelObject.Other_Web);
		this.SetObject(LevelObject.Other_Sentry);
		this.SetObject(LevelObject.Other_Stings);
		this.SetObject(LevelObject.Other_Trader);
		
		return this.info_level;
	}
	
	void InitMap()
	{
		// Every cell is set to 0 explicitly, because GetRandomFreePlace and the flood fill only
		// accept non-null cells holding 0. Level.Instance must exist before any generator runs.
		this.map = new Array2d();
		this.width = Level.Instance.width;
		this.height = Level.Instance.height;
		this.map.Init(this.width, this.height);
		for (int x = 0; x < this.map.width; x++)
		{
			for (int y = 0; y < this.map.height; y++)
			{
				this.map.Set(x, y, 0);
			}
		}
	}
	
	void SetAngles(int count)
	{
		// For each value 1 to 4, one of the table cells holding that value is picked at random as
		// a wall. The table stays 6×6 whatever the map size, and SetWall ignores a taken cell, so
		// a value can end up with no wall.
		int[,] corners = new int[6, 6] {
			{1,0,1,2,0,2},
			{0,1,0,0,2,0},
			{1,0,0,0,0,2},
			{3,0,0,0,0,4},
			{0,3,0,0,4,0},
			{3,0,3,4,0,4}};
		
		for (int a = 1; a <= 4; a++)
		{
			List<Vector2> places = new List<Vector2>();
			for (int x = 0; x < 6; x++)
			{
				for (int y = 0; y < 6; y++)
				{
					if (corners[x,y] == a)
					{
						places.Add(new Vector2(x, y));
					}
				}
			}
			if (places.Count > 0)
			{
				Vector2 pos = places[UnityEngine.Random.Range(0, places.Count)];
				this.SetWall(pos.x, pos.y);
			}
		}
	}
	
	/// <summary>
	/// SetWall marks a wall's eight neighbours 1, and GetRandomFreePlace only picks 0 cells. So no
	/// two walls placed in this loop touch, not even diagonally, and attempts place nothing once no
	/// 0 cell remains.
	/// </summary>
	void SetWalls(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Vector2 pos = this.GetRandomFreePlace(0);
			if (pos.x > -1)
			{
				this.SetWall(pos.x, pos.y);
			}
		}
		
		// Remove wired walls
		for (int x = 0; x < this.map.width; x++)
		{
			for (int y = 0; y < this.map.height; y++)
			{
				// Every cell holding 1 goes back to 0 whatever set it, so the spacing markers do
				// not outlast this call.
				if (this.GetMap(x, y) == 1)
				{
					this.map.Set(x, y, 0);
				}
			}
		}
	}
	
	void SetWall(float x, float y)
	{
		this.SetWall((int)x, (int)y);
	}
	
	void SetWall(int x, int y)
	{
		// If the fields are not free - go away
		object o = this.map.Get(x, y);
		// A cell reading null or 0 counts as free; anything else leaves the map unchanged.
		if (o != null && (int)o != 0)
		{
			return;
		}
		
		this.map.Set(x, y, 99);
		
		// The eight neighbours are forced to 1 whatever they held before.
		this.map.Set(x - 1, y - 1, 1);
		this.map.Set(x + 1, y + 1, 1);
		this.map.Set(x - 1, y + 1, 1);
		this.map.Set(x + 1, y - 1, 1);
		
		this.map.Set(x, y - 1, 1);
		this.map.Set(x, y + 1, 1);
		this.map.Set(x - 1, y, 1);
		this.map.Set(x + 1, y, 1);
	}
	
	void RemoveRects()
	{
		// Only the first open 2×2 block (lowest x, then lowest y) is handled. Its four cells are
		// tried in random order, and the first one CheckAreas accepts becomes a wall. If none is
		// accepted, the map is unchanged.
		List<Vector2> pos = this.FindRects();
		if (pos.Count <= 0)
		{
			return;
		}
		
		Vector2 p = pos[0];
		
		List<Vector2> list = new List<Vector2>();
		list.Add(new Vector2(p.x, p.y));
		list.Add(new Vector2(p.x + 1, p.y));
		list.Add(new Vector2(p.x, p.y + 1));
		list.Add(new Vector2(p.x + 1, p.y + 1));
		
		// Shufle
		for (int i = 0; i < 10; i++)
		{
			// Ten swaps of random index pairs, some possibly swapping an index with itself, mix
			// the order of the four cells.
			int ind1 = UnityEngine.Random.Range(0, list.Count);
			int ind2 = UnityEngine.Random.Range(0, list.Count);
			Vector2 buff = list[ind1];
			list[ind1] = list[ind2];
			list[ind2] = buff;
		}
		
		for (int i = 0; i < list.Count; i++)
		{
			int px = (int)list[i].x;
			int py = (int)list[i].y;
			if (this.CheckAreas(px, py))
			{
				this.map.Set(px, py, 99);
				break;
			}
		}
	}
	
	void SetObject()
	{
		this.SetObject(string.Empty);
	}

	void SetObject(string obj_name, int x, int y)
	{
		// If the position goes beyond the boundaries - leave

		if (x < 0 || x >= this.map.width)
		{
			return;
		}

		if (y < 0 || y >= this.map.height)
		{
			return;
		}
		
		this.info_level.objects.Add(new InfoObject(obj_name, x, y));
		this.map.Set(x, y, 1);
	}
	
	void SetObject(string obj_name)
	{
		// Define object
		string str = obj_name;
		// An empty name picks one of the 20 listed names with equal chance, 1 in 20. The object
		// then goes to a random 0 cell, or is dropped if none is left.
		if (str == string.Empty)
		{
			string all_objects = "AngryRock AngryTree Bat GooMax GooMin Skeleton Snake Spider ElixirLife Gold PotionLife ScrollMeteorit ScrollPush Shield Stings Torchlight Trader Web Chest Boots";
			string[] temp = all_objects.Split(' ');
			if (temp.Length > 0)
			{
				str = temp[UnityEngine.Random.Range(0, temp.Length)];
			}
		}

		if (str != string.Empty)
		{
			Vector2 pos = this.GetRandomFreePlace(0);
			
			int px = (int)pos.x;
			int py = (int)pos.y;

			if (px > -1)
			{
				this.info_level.objects.Add(new InfoObject(str, px, py));
				this.map.Set(px, py, 1);
			}
		}
	}

	Vector2 GetRandomFreePlace(int place_type)
	{
		// One full scan collects every non-null cell equal to place_type, then one is picked
		// uniformly. Callers detect the (-1, -1) no-match result by testing x > -1.
		List<Vector2> list = new List<Vector2>();
		for (int x = 0; x < this.map.width; x++)
		{
			for (int y = 0; y < this.map.height; y++)
			{
				object o = this.map.Get(x, y);
				if (o != null && (int)o == place_type)
				{
					list.Add(new Vector2(x, y));
				}
			}
		}

		Vector2 v = Vector2.one * -1.0f;
		if (list.Count > 0)
		{
			v = list[UnityEngine.Random.Range(0, list.Count)];
		}

		return v;
	}
	
	int GetMap(float x, float y)
	{
		return this.GetMap((int)x, (int)y);
	}
	
	int GetMap(int x, int y)
	{
		object o = this.map.Get(x, y);
		if (o == null)
		{
			return 0;
		}
		
		return (int)o;
	}
	
	List<Vector2> FindRects()
	{
		// Collects the top-left corner of every 2×2 block with no 99 cell; cells holding 1 count
		// as open. The loops stop one short of each edge so the block stays inside the grid, so a
		// 6×6 map yields up to 25 corners.
		List<Vector2> list_first = new List<Vector2>();
		
		for (int x = 0; x < this.map.width - 1; x++)
		{
			for (int y = 0; y < this.map.height - 1; y++)
			{
				bool b = true;
				
				if (this.GetMap(x, y) == 99)
				{
					b = false;
				}
				
				if (this.GetMap(x + 1, y) == 99)
				{
					b = false;
				}
				
				if (this.GetMap(x, y + 1) == 99)
				{
					b = false;
				}
				
				if (this.GetMap(x + 1, y + 1) == 99)
				{
					b = false;
				}
				
				if (b)
				{
					list_first.Add(new Vector2(x, y));
				}
			}
		}
		
		return list_first;
	}
	
	Vector2 FindFirstPlace(int place, Array2d array)
	{
		for (int x = 0; x < array.width; x++)
		{
			for (int y = 0; y < array.height; y++)
			{
				// The direct cast needs every cell to be non-null, which the scratch grid built in
				// CheckAreas provides.
				if ((int)array.Get(x, y) == place)
				{
					return new Vector2(x, y);
				}
			}
		}
		
		return Vector2.one * -1;
	}
	
	bool CheckAreas(int wall_x, int wall_y)
	{
		// Tells whether a wall at (wall_x, wall_y) still leaves all non-wall cells connected by
		// up, down, left and right steps. The check runs on a scratch copy that keeps only 99
		// walls and 0 free cells plus the candidate wall, so the real map is untouched. A grid
		// with no free cell gives false.
		Array2d array = new Array2d();
		array.Init(this.map.width, this.map.height);
		
		for (int x = 0; x < this.map.width; x++)
		{
			for (int y = 0; y < this.map.height; y++)
			{
				if (this.GetMap(x, y) == 99)
				{
					array.Set(x, y, 99);
				}
				else
				{
					array.Set(x, y, 0);
				}
			}
		}
		
		array.Set(wall_x, wall_y, 99);
		
		Vector2 p = this.FindFirstPlace(0, array);
		if (p.x > -1)
		{
			array.Set((int)p.x, (int)p.y, 1);
			
			// A flood spreads from the first free cell for 50 full sweeps, and any 0 left
			// afterwards means a cut-off area. Within one sweep the flood moves any distance along
			// +x and +y but only one step along -x or -y, so an area needing more than 50 such
			// reversals counts as cut off. Example: walls fill column x = 2 except (2,5), and the
			// candidate is (2,5). Then x = 3..5 stays 0 and the result is false.
			for (int count = 0; count < 50; count++)
			{
				for (int x = 0; x < this.map.width; x++)
				{
					for (int y = 0; y < this.map.height; y++)
					{
						int f = (int)array.Get(x, y);
						if (f != 1)
						{
							continue;
						}
						
						object o = null;
						
						o = array.Get(x + 1, y);
						// A null neighbour is left alone; only cells still at 0 join the flood, so
						// walls stop it.
						if (o != null && (int)o == 0)
						{
							array.Set(x + 1, y, 1);
						}
						
						o = array.Get(x, y + 1);
						if (o != null && (int)o == 0)
						{
							array.Set(x, y + 1, 1);
						}
						
						o = array.Get(x - 1, y);
						if (o != null && (int)o == 0)
						{
							array.Set(x - 1, y, 1);
						}
						
						o = array.Get(x, y - 1);
						if (o != null && (int)o == 0)
						{
							array.Set(x, y - 1, 1);
						}
					}
				}
			}
			
			p = this.FindFirstPlace(0, array);
			if (p.x > -1)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		
		return false;
	}
}
