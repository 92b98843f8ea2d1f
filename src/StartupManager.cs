/*
 * Start runs as a coroutine, waiting one frame at a time until localization is ready, then loads
 * MenuScreen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;


public class StartupManager : MonoBehaviour
{
	IEnumerator Start()
	{
		while (!LocalizationManager.instance.GetIsReady())
			yield return null;

		SceneManager.LoadScene("MenuScreen");
	}
}
