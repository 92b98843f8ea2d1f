/// <summary>
/// One localization entry pairing a key with its text.
/// </summary>
[System.Serializable]
public class LocalizationItem {

	public string key;
	public string value;
}
