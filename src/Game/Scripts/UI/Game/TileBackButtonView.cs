/*
 * Back button view that, on click, plays the click sound when an audio manager has been set and
 * raises Clicked. Both SetActive variants toggle the GameObject, then pass the same state to a
 * UIAppearance on it when one exists. Only SetActiveAnimated asks for animation.
 */
using System;
using Assets.Core.HyperEngine.Scripts.Meta;
using Game.ElroTec.Scripts.Common;
using Infra.AudioManager;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI.Game
{
    /// <summary>
    /// This is actually BackButton, but to make it easier for tutorial to focus on it, it's called as TileBackButtonView.
    /// </summary>
    public class TileBackButtonView : MonoBehaviour, ITileBackButtonView, IAnimatedView, IViewAudioRequester, ITileBackButtonTutorial
    {
        [SerializeField] private Button _button;

        private IViewAudioManager _viewAudioManager;
        public IViewAudioManager ViewAudioManager { set => _viewAudioManager = value; }
        public event Action Clicked;

        /// <summary>
        /// Looked up with GetComponent on every read.
        /// </summary>
        public RectTransform Transform => GetComponent<RectTransform>();


        public void SetActive(bool isActive) => Show(isActive);

        public void SetActiveAnimated(bool isActive) => Show(isActive, true);

        private void Show(bool isActive, bool isAnimated = false)
        {
            gameObject.SetActive(isActive);

            var controller = GetComponent<UIAppearance>();
            if (controller != null)
                controller.Show(isActive, isAnimated);
        }

        private void Awake()
        {
            // Registered once in Awake. With no subscribers a click only plays the sound.
            _button.onClick.AddListener(() =>
            {
                _viewAudioManager?.PlaySound(ClassicAudioNames.ButtonClicked);
                Clicked?.Invoke();
            });
        }
    }
}
