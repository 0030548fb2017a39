/*
 * Holds the game's persistent Variables and moves them to and from PlayerPrefs as XML under the
 * key "save". Save calls PreSave before serializing. Load always ends with is_loaded set and
 * PostLoad run, whether the data loaded or was reset. Delete clears the variables, saves that
 * empty state, and rebuilds the global map's rooms when one exists.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

public class Saver
{
	[HideInInspector]public bool is_loaded;

	// Instance
	private static Saver instance = null;
	public static Saver Instance
	{
		get
		{
			// The first read creates a Saver whose constructor registers it, so later reads return
			// that same object.
			if (instance == null)
			{
				return new Saver();
			}
			return instance;
		}
	}

	string serialized_data;
	[HideInInspector]public Variables vars = new Variables();
	[HideInInspector]public string test = string.Empty;

	public Saver()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Delete
	public void Delete()
	{
		this.vars.Clear();
		this.Save();

		if (GlobalMap.Instance)
		{
			GlobalMap.Instance.ClearLevelRooms();
			GlobalMap.Instance.CreateLevelRooms();
			GlobalMap.Instance.Init();
		}
	}

	// Save
	public void Save()
	{
		Debug.Log("Save");
		this.vars.PreSave();
		XmlSerializer x = new XmlSerializer(typeof(Variables));
		TextWriter textWrite = new StringWriter();
		x.Serialize(textWrite, this.vars);
		PlayerPrefs.SetString("save", textWrite.ToString());//texwrite - сериализованный объект

		PlayerPrefs.Save();
	}
	
	// Load
	public void Load()
	{
		Debug.Log("Load");

		if (PlayerPrefs.HasKey("save"))
		{
			string data = PlayerPrefs.GetString("save");

			XmlSerializer serializer = new XmlSerializer(typeof(Variables));
			
			// Empty data, unreadable data and a missing key all end the same way: cleared
			// variables and a switch to the Logo scene.
			if (data != string.Empty)
			try
			{
				TextReader textReader = new StringReader(data);
				this.vars = (Variables)serializer.Deserialize(textReader);
			}
			catch (System.Exception)
			{
                // удаляем данные и загружаем по новой
                this.vars.Clear();

                SceneManager.Instance.LoadScene("Logo");
			}

			if (data == string.Empty)
			{
				this.vars.Clear();

                SceneManager.Instance.LoadScene("Logo");
			}
		}
		else
		{
			this.vars.Clear();

            SceneManager.Instance.LoadScene("Logo");
		}

		this.is_loaded = true;

		this.vars.PostLoad();
	}
}
