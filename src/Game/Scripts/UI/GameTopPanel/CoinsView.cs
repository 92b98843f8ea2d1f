/*
 * Top-panel coin display showing the total coins, the earning rate and a harvest widget that
 * switches between a countdown and a collect button. Setting the amount or the rate pulses the
 * matching HitScaler and rewrites the label. Add and collect clicks play a sound and raise events.
 * The click handlers call the audio manager without a null check, so ViewAudioManager must be set
 * before any click or CollectHarvestedCoins call. Awake wires both buttons and builds the Bezier
 * anchor Point.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.Game.Scripts.UI;
using Game.Scripts.Utilities;
using Infra.AtoB;
using Infra.AudioManager;

namespace Game.Scripts.UI.GameTopPanel
{
    public class CoinsView : MonoBehaviour, ICoinsView, IBesierPointable, IViewAudioRequester
    {
        public event Action CollectHarvestedCoinsClicked;
        public event Action AddMoreCoinsClicked;

        /// <summary>
        /// The placeholder receives the already formatted rate text.
        /// </summary>
        private const string CoinsPerMinFormat = "{0} / HOUR";

        [SerializeField]
        private Button _addMoreButton;
        [SerializeField]
        private TextMeshProUGUI _coinAmountLabel;
        [SerializeField]
        private TextMeshProUGUI _infoCoinPerMin;

        [SerializeField]
        private HitScaler _coinScaler;
        [SerializeField]
        private HitScaler _coinPerMinScaler;

        [SerializeField]
        private GameObject _timerState;
        [SerializeField]
        private TextMeshProUGUI _collectTimerText;
        [SerializeField]     
        private GameObject _collectState;
        [SerializeField]
        private Button _collectButton;
        [SerializeField]
        private TextMeshProUGUI _readyToCollectCoinsAmount;

        [SerializeField]
        private Transform _coinIconTransform;

        [SerializeField]
        private Canvas _canvas;

        private IViewAudioManager _viewAudioManager;
        public IViewAudioManager ViewAudioManager { set => _viewAudioManager = value; }

        /// <summary>
        /// Looked up with GetComponent on every read.
        /// </summary>
        public RectTransform CollectButton => _collectButton.GetComponent<RectTransform>();
        public BesierPointInput Point { get; private set; }

        public double CoinAmount
        {
            set
            {
                // Pulses on every assignment, even when the value is unchanged. The label uses the
                // shortened form from ToShortenedString.
                _coinScaler.Hit();
                _coinAmountLabel.text = value.ToShortenedString();
            }
        }

        public double CoinPerMin
        {
            set
            {
                _coinPerMinScaler.Hit();
                if(value < 1d)
                {
                    // Rates below one are shown in hundredths with a C suffix, so 0.25 becomes
                    // "25C / HOUR". Math.Round rounds halves to even, so 0.125 gives 12. Zero and
                    // negative values also land here.
                    _infoCoinPerMin.text = string.Format(CoinsPerMinFormat, Math.Round(value * 100d).ToString() + "C");
                }
                else
                {
                    // One decimal place, written with the current culture's separator: 12.34 shows
                    // "12.3 / HOUR" and 5.0 shows "5 / HOUR".
                    _infoCoinPerMin.text = string.Format(CoinsPerMinFormat, Math.Round(value, 1).ToString());
                }
            }
        }

        public void SetReadyToCollect(bool isReadyToCollect)
        {
            // Exactly one of the two states is visible at a time.
            _timerState.SetActive(!isReadyToCollect);
            _collectState.SetActive(isReadyToCollect);
        }

        public void UpdateTimerView(TimeSpan timeSpan)
        {
            _collectTimerText.text = $"COLLECT IN: {TimeSpanUtil.GetFormattedTime(timeSpan)}";
        }

        /// <summary>
        /// Lets other code run the collect path, including the click sound, without a button press.
        /// </summary>
        public void CollectHarvestedCoins()
        {
            HandleOnCollectCLick();
        }

        public void SetReadyToCollectValue(double value)
        {
            // Written in full with the default ToString, unlike the shortened CoinAmount label.
            _readyToCollectCoinsAmount.text = value.ToString();
        }

        private void Awake()
        {
            Initialize();
        }

        private void Initialize()
        {
            InitializeButtons();
            InitializePoint();
        }

        private void InitializeButtons()
        {
            _addMoreButton.onClick.AddListener(HandleOnAddMoreClicked);
            _collectButton.onClick.AddListener(HandleOnCollectCLick);
        }

        private void InitializePoint()
        {
            Point = new BesierPointInput()
            {
                Point = _coinIconTransform,
                Canvas = _canvas
            };
        }

        private void HandleOnAddMoreClicked()
        {
            _viewAudioManager.PlaySound(ClassicAudioNames.ButtonClicked);
            AddMoreCoinsClicked?.Invoke();
        }

        private void HandleOnCollectCLick()
        {
            _viewAudioManager.PlaySound(ClassicAudioNames.ButtonClicked);
            CollectHarvestedCoinsClicked?.Invoke();
        }
    }
}
