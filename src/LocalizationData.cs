/// <summary>
/// Root object that JsonUtility parses localization JSON into: an array of items.
/// </summary>
[System.Serializable]
public class LocalizationData	 {
	public LocalizationItem[] items;

}
