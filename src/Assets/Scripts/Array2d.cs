/*
 * Stores objects in a flat ArrayList, one row after another, so cell (i, j) sits at index i + j *
 * width; Set ignores writes outside the grid and Get returns null for them.
 */
using System.Collections;

public class Array2d {

	public int width;
	public int height;

	private ArrayList arr = new ArrayList();

	public Array2d() {
	}

	/// <summary>
	/// Fills width * height null slots, so Set and Get only work after Init. For a 4 by 3 grid
	/// there are 12 slots, and (1, 2) maps to index 9.
	/// </summary>
	public void Init (int w, int h) {
		this.width  = w;
		this.height = h;
		for (int i = 0; i < this.width * this.height; i++) {
			this.arr.Add(null);
		}
	}

	public void Set (int i, int j, object obj) {
		if (i >= 0 && i < this.width && j >= 0 && j < this.height &&  i + j * width < this.arr.Count) {
			this.arr[i + j * this.width] = obj;
		}
	}

	public object Get (int i, int j) {
		if (i >= 0 && i < this.width && j >= 0 && j < this.height  &&  i + j * width < this.arr.Count) {
			return this.arr[i + j * this.width];
		}
		return null;
	}


}
