using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The item data, read from Resources/items.txt: a header row naming ItemObject's fields, then one
/// tab-separated line an item.
/// </summary>
public class DBWrapper {

	public static DBWrapper _instance;

	private List<ItemObject> arr_objects;

	public static DBWrapper Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new DBWrapper();
			}
			return _instance;
		}
	}

	private DBWrapper()
	{
		arr_objects = new List<ItemObject>();
		TextAsset asset = Resources.Load<TextAsset>("items");
		string[] lines = asset.text.Replace("\r", "").Split('\n');
		string[] arr_fields = lines[0].Split('\t');

		for(int i = 1; i < lines.Length; i++)
		{
			if(lines[i].Trim().Length == 0)
			{
				continue;
			}
			string[] arr_values = lines[i].Split('\t');
			ItemObject obj = new ItemObject();
			for(int j = 0; j < arr_fields.Length && j < arr_values.Length; j++)
			{
				FieldInfo field = typeof(ItemObject).GetField(arr_fields[j]);
				field.SetValue(obj, Convert.ChangeType(arr_values[j], field.FieldType));
			}
			arr_objects.Add(obj);
		}
	}

	/// <summary>
	/// Every item as loaded, deleted ones too.
	/// </summary>
	public List<ItemObject> getArr_objects()
	{
		return arr_objects;
	}

	/// <summary>
	/// The items not deleted whose objectType is type; type 0 gives every item not deleted.
	/// </summary>
	public List<ItemObject> getStoreItemsForType(int type)
	{
		List<ItemObject> arr_items = new List<ItemObject>();
		foreach(ItemObject obj in arr_objects)
		{
			if(!obj.isDeleted && (type == 0 || obj.objectType == type))
			{
				arr_items.Add(obj);
			}
		}
		return arr_items;
	}
}
