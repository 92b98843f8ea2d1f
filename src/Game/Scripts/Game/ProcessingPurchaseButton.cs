/*
 * Button component that shows the injected loading screen's processing state when clicked. Start
 * looks up the Button on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Game.Scripts.Game
{
	public class ProcessingPurchaseButton : MonoBehaviour
	{
		private Button _button;

		[Inject] private ColorGarden.ILoadingScreenView _loadingScreen;


		private void Start()
		{
			_button = GetComponent<Button>();
			_button.onClick.AddListener(OnClicked);
		}

		private void OnClicked()
		{
			_loadingScreen.ShowProcessing();
		}
	}
}
