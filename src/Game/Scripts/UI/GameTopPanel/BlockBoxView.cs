/*
 * Top-panel energy box showing the current energy amount and the countdown to the next payout. It
 * exposes a Bezier anchor, made of the box icon and its canvas, so other code can fly items toward
 * it. It raises AddMoreCoinsClicked when its add button is pressed. The button listener and Point
 * are set in Awake, so Point is null until then.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Infra.AtoB;
using Infra.AudioManager;

namespace Game.Scripts.UI.GameTopPanel
{
    public class BlockBoxView : MonoBehaviour, IBlockBoxView, IBesierPointable, IViewAudioRequester
    {
        public event Action AddMoreCoinsClicked;

        [SerializeField][Header("Buttons:")] private Button _addMoreButton;
        [Header("Texts:")]
        [SerializeField]
        private TextMeshProUGUI _timer;
        [SerializeField]
        private TextMeshProUGUI _blockEnergyAmountTxt;

        [SerializeField]
        private Transform _blockBoxIconTransform;

        [SerializeField]
        private Canvas _canvas;

        private IViewAudioManager _viewAudioManager;
        public IViewAudioManager ViewAudioManager { set => _viewAudioManager = value; }

        /// <summary>
        /// Shares the label with UpdateNextEnergyTimer, so whichever writes last is shown.
        /// </summary>
        public string TimeValue 
        { 
            get => _timer.text;
            set => _timer.text = value;
        }

        private int _blockEnergyAmount;
        public int BlockEnergyAmount
        {
            get => _blockEnergyAmount;
            set
            {
                // The getter returns this cached number, not the label text.
                _blockEnergyAmount = value;
                _blockEnergyAmountTxt.text = value.ToString();
            }
        }

        public BesierPointInput Point { get; private set; }

        public void UpdateNextEnergyTimer(TimeSpan timeSpan)
        {
            _timer.text = TimeSpanUtil.GetFormattedTime(timeSpan);
        }

        private void Awake()
        {
            InitializeButtons();
            InitializePoint();
        }

        private void InitializeButtons()
        {
            _addMoreButton.onClick.AddListener(HandleOnAddMoreClicked);
        }

        private void InitializePoint()
        {
            Point = new BesierPointInput()
            {
                Point = _blockBoxIconTransform,
                Canvas = _canvas
            };
        }

        private void HandleOnAddMoreClicked()
        {
            // The sound is skipped when no audio manager was set, but the event still fires.
            _viewAudioManager?.PlaySound(ClassicAudioNames.ButtonClicked);
            AddMoreCoinsClicked?.Invoke();
        }
    }
}
