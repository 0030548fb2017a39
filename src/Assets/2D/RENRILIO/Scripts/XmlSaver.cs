/*
 * Loads a list of InfoLevel from the "levels" text asset into StorageLevels.Instance.levels and
 * writes that list back to levels.xml under Application.dataPath/Resources. Both directions use
 * one shared serializer with the root element "levels", and the class is reached through a lazily
 * created single instance.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class XmlSaver
{
	static XmlSerializer serializer = new XmlSerializer(typeof(List<InfoLevel>), new XmlRootAttribute("levels"));

	bool is_saving;

	// Instance
	private static XmlSaver instance = null;
	public static XmlSaver Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new XmlSaver();
			}
			return instance;
		}
	}

	public void LoadLevels()
	{
		TextAsset res = Resources.Load<TextAsset>("levels");
		if (res == null)
		{
			// With no asset, the stored levels are left as they were.
			return;
		}

		List<InfoLevel> levels = (List<InfoLevel>)serializer.Deserialize(new StringReader(res.text));
		// Clearing and refilling replaces the contents while keeping the same list object.
		StorageLevels.Instance.levels.Clear();
		StorageLevels.Instance.levels.AddRange(levels);
	}

	public void SaveLevels()
	{
		this.is_saving = true;
		using (StreamWriter writer = new StreamWriter(Application.dataPath + "/Resources/levels.xml"))
		{
			serializer.Serialize(writer, StorageLevels.Instance.levels);
		}
		this.is_saving = false;
	}

	public bool IsSaving()
	{
		return this.is_saving;
	}
}
