/*
 * On Start, shows the targets when the manager's current language equals Language and hides them
 * otherwise; without a manager it leaves them as they are.
 */
using UnityEngine;

public class LocalizedGameObject : MonoBehaviour
{
	public string Language = "EN";
	public GameObject[] targets;

	void Start()
	{
		if (LocalizationManager.instance == null)
		{
			return;
		}

		if (LocalizationManager.instance.CurrentLanguage != Language)
		{
			foreach (GameObject target in targets)
			{
				target.SetActive(false);
			}
		}
		else
		{
			foreach (GameObject target in targets)
			{
				target.SetActive(true);
			}
		}
	}
}
