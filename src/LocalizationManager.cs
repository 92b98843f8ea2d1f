/*
 * Persistent singleton that loads a key-to-text dictionary from the EN or CN JSON asset, choosing
 * CN for any Chinese system language. Awake sets the static instance and loads the text, and
 * loading sets the isReady flag that StartupManager polls. Unknown keys get a fixed placeholder
 * string.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
	public static LocalizationManager instance;

	private Dictionary<string, string> localizedText;
	private bool isReady = false;
	private string missingTextString = "Localized text not found";

	public TextAsset EN;
	public TextAsset CN;

	public string CurrentLanguage = "EN";

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);

		if (Application.systemLanguage == SystemLanguage.Chinese ||
			Application.systemLanguage == SystemLanguage.ChineseSimplified ||
			Application.systemLanguage == SystemLanguage.ChineseTraditional)
		{
			LoadLocalizedText("CN");
		}
		else
		{
			LoadLocalizedText("EN");
		}
	}
	public void LoadLocalizedText(string fileName)
	{
		CurrentLanguage = fileName;
		TextAsset textFile;
		// Any name other than CN loads the EN asset, yet CurrentLanguage keeps the name passed in.
		if (CurrentLanguage == "CN")
			textFile = CN;
		else
			textFile = EN;

		localizedText = new Dictionary<string, string>();
		LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(textFile.text);

		for (int i = 0; i < loadedData.items.Length; i++)
		{
			// Add throws on a duplicate key in the JSON, so isReady is then never set.
			localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
		}

		Debug.Log("Data loaded, dictionary contains: " + localizedText.Count + " entries");
		isReady = true;
	}

	public string GetLocalizedValue(string key)
	{
		var result = missingTextString;

		// An unknown key returns the placeholder, never null.
		if (localizedText.ContainsKey(key))
		{
			result = localizedText[key];
		}

		return result;
	}

	public bool GetIsReady()
	{
		return isReady;
	}
}
