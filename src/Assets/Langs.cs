/*
 * Lazily created singleton holding a localisation table parsed from a semicolon-separated CSV. The
 * table is read from a langs.csv next to the data folder or from the "langs" resource. Row 0 holds
 * language codes and column 0 holds word ids. GetWord finds the column of the saved (or default)
 * language and the row of the id.
 */
using System.IO;
using UnityEngine;

public class Langs{
	public string[,] grid;
	public int width;
	public int height;

	protected Langs (){
		LoadGrid();
	}

	private static Langs _instance = null;
	public static Langs Instance{
		get{ 
			if(_instance == null)
				_instance = new Langs();
			return _instance;
		}
	}

	public void LoadGrid(){
		string text = string.Empty;
		if (GlobalGame.load_langs_from_other_path){ // загружаем из папки
			string path = Application.dataPath + "\\langs.csv";
			if (!File.Exists(path)){
				// On a missing source, grid stays null and width 0, so GetWord skips its loops and
				// returns the placeholder.
				return;
			}
			StreamReader cardReader = File.OpenText(path);
			text = cardReader.ReadToEnd();
			cardReader.Close();
		}else{
			TextAsset res = Resources.Load<TextAsset>("langs");
			if (res == null){
				return;
			}
			if (res != null){
				text = res.text;
			}
		}
		string[] lines = text.Split("\n"[0]);
		width = 0;
		// height is one more than the line count, so the last row stays null.
		height = lines.Length + 1;
		for (int i=0;i<lines.Length;i++){
			string[] chars = lines[i].Split(";"[0]);
			width = Mathf.Max(width, chars.Length);
		}
		grid = new string[width, height];
		for (int i=0;i<lines.Length;i++){
			string[] chars = lines[i].Split(";"[0]);
			for (int j=0;j<chars.Length;j++){
				grid[j, i] = chars[j];
				// All quote characters and carriage returns end up stripped from each cell.
				grid[j, i] = grid[j, i].Replace("\"\"", "\"");
				grid[j, i] = grid[j, i].Replace("\"", string.Empty);
				grid[j, i] = grid[j, i].Replace("\r", string.Empty);
			}
		}
	}

	public string GetWord(string id){
		string lang = GlobalGame.lang;
		if (Saver.Instance != null && Saver.Instance.vars != null){
			lang = Saver.Instance.vars.lang;
		}
		int x = -1;
		int y = -1;
		// Both searches start at 1 to skip the id column and the language row.
		for (int i=1;i<width;i++){
			string word = grid[i, 0];
			if (word == lang){
				x = i;
				break;
			}
		}
		if (x > -1){
			for (int i=1;i<height;i++){
				if (grid[0, i] == id){
					y = i;
					break;
				}
			}
			if (y > -1){
				return (grid[x, y]);
			}
		}
		// An unknown language or id yields the id wrapped in question marks.
		return "? " + id + " ?";
	}

	void Start () {
	}
	
	void Update () {
	
	}
}
