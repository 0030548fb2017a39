using System;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class InfoObject
{
	[HideInInspector][SerializeField]public string object_name;
	[HideInInspector][SerializeField]public int object_position_x;
	[HideInInspector][SerializeField]public int object_position_y;

	public InfoObject()
	{
	}
	
	public InfoObject(string obj_name, int x, int y)
	{
		this.object_name = obj_name;
		this.object_position_x = x;
		this.object_position_y = y;
	}
}

[System.Serializable]
public class InfoLevel
{
	[HideInInspector][SerializeField]public string level_name = "Level 1";
	[HideInInspector][SerializeField]public string level_pack = "1";
	[HideInInspector][SerializeField]public string level_help = string.Empty;
	[HideInInspector][SerializeField]public string level_size = "6 6";
	[HideInInspector][SerializeField]public string level_min_steps = "0";
	
	[SerializeField][HideInInspector]public List<InfoObject> objects = new List<InfoObject>();
}

[System.Serializable]
public class StorageLevels
{
	[HideInInspector][SerializeField]public List<InfoLevel> levels = new List<InfoLevel>();

    ///////////////////////////////////////////////////////////////////////////
    // INSTANCE
    // объявляем переменную для хранения нашего экземпляра класса
    private static StorageLevels _instance = null;
    // свойство для доступа к экземпляру класса
    public static StorageLevels Instance
    {
        // блок get вызывается при обращении к свойству
        get
        {
            // если ссылка на экземпляр класса не была создана ранее
            if (_instance == null)
            {
                /* создаем новый экземпляр класса и записываем ссылку 
                на него в переменную _instance*/
                return new StorageLevels();
            }
            // если ссылка была создана ранее, то просто возвращаем ее
            return _instance;
        }
    }

    public StorageLevels()
    {
        _instance = this;
    }
}
