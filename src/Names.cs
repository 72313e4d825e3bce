/*
 * Fills nameList in Awake from the namesjson text resource and hands out names by index or at
 * random. JsonUtility overwrites this component's fields from that text, so the JSON must carry a
 * nameList array; readyToWork turns true only after the overwrite.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class Names : Singleton<Names> {

	[System.NonSerialized] public bool readyToWork;

	private string path;
	private string fileInfo;
	private TextAsset textJson;
	private string fileName;
	public List<string> nameList = new List<string>();

	protected Names()
	{
	}

	private void Awake()
	{
		readyToWork = false;
		fileName = "namesjson";
		loadJsonFromAsset();
		readJson();
	}
	private void loadJsonFromAsset()
	{
		textJson = (TextAsset)Resources.Load(fileName, typeof(TextAsset));
	}

	private void readJson()
	{
		JsonUtility.FromJsonOverwrite (textJson.text, this);
		this.readyToWork = true;
	}

	public string GetNameById(int id)
	{
		if (isNameListEmpty ()) {
			return "No data";
		}
		if (id > nameList.Count - 1 || id < 0) {
			return "Wrong id Name";
		} 
		return nameList [id];
	}
	public string GetNameRandom()
	{
		// An integer Range excludes its upper bound; an empty list gives 0, and "No data" comes
		// out as "Nodata".
		string name = GetNameById (UnityEngine.Random.Range (0, nameList.Count));
		name = name.Replace(" ", string.Empty);
		// ToTitleCase leaves all-capital words unchanged, so lowering first matters: "RED FOX"
		// becomes "redfox" and then "Redfox".
		name = name.ToLowerInvariant();
		name = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(name);
		if (name.Length > 15) {
			name = name.Substring (0, 15);
		}
		return name;
	}
	public int GetSizeNameList()
	{
		return nameList.Count;
	}

	private bool isNameListEmpty()
	{
		if (nameList.Count > 0) {
			return false;
		}
		return true;
	}
}
