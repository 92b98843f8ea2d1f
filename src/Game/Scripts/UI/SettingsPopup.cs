/*
 * Settings popup with exit, rate-us and sound-toggle buttons, which also plays sounds for the
 * rate-game popup's open, close and button events. The sound setting is a 0 or 1 value loaded from
 * PlayerPrefs at Start. It is used as the master volume and as an index into the button sprites,
 * and it is saved on every change.
 */
using System.Collections.Generic;
using Game.ElroTec.Scripts.Common;
using Infra.AudioManager;
using Zenject;
using UnityEngine;
using UnityEngine.UI;
using Assert = UnityEngine.Assertions.Assert;

namespace Game.Scripts.UI
{
    public class SettingsPopup : MonoBehaviour, ISettingsPopup
    {
        [Inject]
        private IRateGameView _rateGameView;
        
        [Inject]
        private IViewAudioManager _viewAudioManager;

        [Header("Buttons")] 
        [SerializeField] private Button _exitButton;

        [SerializeField] private UIAppearance _body;
        [SerializeField] private Button _rateUsButton;
        [SerializeField] private Button _soundButton;

        [SerializeField] private string _facebookPageURL;

        [SerializeField] private Image _soundButtonImage;
        [SerializeField] private List<Sprite> _soundBtnStates;
        
        /// <summary>
        /// Either 0 or 1. It doubles as the AudioListener volume and the sprite index, so
        /// _soundBtnStates needs at least two entries.
        /// </summary>
        private int _sound = 1;
        public bool IsActive
        {
            get => gameObject.activeInHierarchy;
            set
            {
                gameObject.SetActive(value);
                // Shows or hides the body's appearance in step with activating the object.
                _body.Show(value);
            }
        }

        private void Awake()
        {
            _exitButton.onClick.AddListener(OnExitClicked);
            _rateUsButton.onClick.AddListener(OnRateUsClicked);
            _soundButton.onClick.AddListener(OnSoundClicked);
            
            _rateGameView.PopupOpened += RateGameViewOnPopupOpened;
            _rateGameView.PopupClosed += RateGameViewOnPopupClosed;
            _rateGameView.ButtonClicked += RateGameViewOnButtonClicked;
        }

        private void RateGameViewOnButtonClicked()
        {
            _viewAudioManager.PlaySound("ButtonClicked");
        }

        private void RateGameViewOnPopupClosed()
        {
            // Stops whatever is playing on the "Popup" group first, so the open and close sounds
            // don't overlap.
            _viewAudioManager.StopSounds("Popup");
            _viewAudioManager.PlaySound("PopupClose", "Popup");
        }

        private void RateGameViewOnPopupOpened()
        {
            _viewAudioManager.StopSounds("Popup");
            _viewAudioManager.PlaySound("PopupOpen", "Popup");
        }

        private void Start()
        {
            // Defaults to 1, meaning sound on, when nothing has been saved.
            _sound = PlayerPrefs.GetInt("SoundSettings", 1);
            ApplySoundChange();
        }

        private void OnSoundClicked()
        {
            // 0 becomes 1 and any other value becomes 0.
            _sound = _sound == 0 ? 1 : 0;
            ApplySoundChange();
        }

        private void ApplySoundChange()
        {
            AudioListener.volume = _sound;
            PlayerPrefs.SetInt("SoundSettings", _sound);
            _soundButtonImage.sprite = _soundBtnStates[_sound];
        }

        private void OnRateUsClicked()
        {
            ShowRateUsPopup();
        }

        public void ShowRateUsPopup()
        {
            // Settings closes first, then the rating flow is triggered.
            OnExitClicked();
            _rateGameView.TriggerRating(true);
        }
        public void Close()
        {
            IsActive = false;
        }

        private void OnExitClicked()
        {
            Close();
        }
    }
}
