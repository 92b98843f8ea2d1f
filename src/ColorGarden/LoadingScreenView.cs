/*
 * Full-screen overlay that fades a CanvasGroup in or out with LeanTween while catching input
 * beneath it. Public calls route through ShowOrHideView to Show or Hide. Each of those first
 * cancels the other's running tween, so a late completion callback cannot undo the newer state.
 * Show uses either the loading look or the processing look, which has its own colour, text and
 * backdrop.
 */
using Game.ElroTec.Scripts.Common;
using JetBrains.Annotations;
using UnityEngine;
using Assets.Scripts;
using TMPro;
using UnityEngine.UI;


namespace ColorGarden
{
    public class LoadingScreenView : MonoBehaviour, ILoadingScreenView
    {
        private const string LoadingScreenDefaultText = "Loading";
        private const string LoadingScreenProcessingText = "Processing";
        private const float AnimationTimeInSeconds = 0.5f;

        [Header("Refs. to objects:")]
        [SerializeField] 
        private TextMeshProUGUI _loadingLabel;
        [SerializeField] 
        private CanvasGroup _blockCanvas;
        [SerializeField] private GameObject _fadeBack;
            
        [Header("Background:")]
        [SerializeField]
        private Image _background;
        [SerializeField]
        private Color _defaultColor;
        [SerializeField]
        private Color _processingColor;

        
        private LTDescr _showAnimationDescr;
        private LTDescr _hideAnimationDescr;

        public bool IsShown { get; private set; }
        
        /// <summary>
        /// Shows the processing look, animated.
        /// </summary>
        public void ShowProcessing()
        {
            Show(false);
        }

        public void SetActiveAnimated(bool isActive)
        {
            ShowOrHideView(isActive, true);
        }

        public void SetActive(bool isActive)
        {
            ShowOrHideView(isActive, false);
        }

        private void SetViewToLoadingState(bool isLoading)
        {
            // True gives the default colour and "Loading" with the backdrop hidden. False gives
            // the processing colour and "Processing" with the backdrop shown.
            _background.color = isLoading ? _defaultColor : _processingColor;
            _loadingLabel.text = isLoading ? LoadingScreenDefaultText : LoadingScreenProcessingText;
            _fadeBack.SetActive(!isLoading);
        }
        
        private void Show(bool isLoading = true, bool isAnimated = true)
        {
            if(_hideAnimationDescr != null && LeanTween.isTweening(_hideAnimationDescr.id))
                LeanTween.cancel(_hideAnimationDescr.id);

            IsShown = true;
            SetViewToLoadingState(isLoading);
            // Starts transparent but already blocking raycasts, so clicks are caught during the
            // fade-in. The overlay itself never becomes interactable.
            _blockCanvas.alpha = 0f;
            _blockCanvas.blocksRaycasts = true;
            _blockCanvas.interactable = false;
            gameObject.SetActive(true);

            if (isAnimated)
            {
                // Fades alpha from 0 to 1 over 0.5 seconds, and completion pins it at exactly 1.
                _showAnimationDescr = LeanTween.value(gameObject, 0f, 1f, AnimationTimeInSeconds);
                _showAnimationDescr
                    .setOnUpdate((float alpha) => { _blockCanvas.alpha = alpha; })
                    .setOnComplete(() => { _blockCanvas.alpha = 1f; });
            }
            else
                _blockCanvas.alpha = 1f;
        }

        private void Hide(bool isAnimated = true)
        {
            if(_showAnimationDescr != null && LeanTween.isTweening(_showAnimationDescr.id))
                LeanTween.cancel(_showAnimationDescr.id);

            // IsShown turns false at once, but raycasts stay blocked until the fade-out ends.
            IsShown = false;
            _blockCanvas.alpha = 1f;
            _blockCanvas.blocksRaycasts = true;
            _blockCanvas.interactable = false;

            if (isAnimated)
            {
                // The tween still runs from 0 to 1, and the update inverts it so alpha goes from 1
                // to 0. On completion the object is deactivated and raycasts are released.
                _hideAnimationDescr = LeanTween.value(gameObject, 0f, 1f, AnimationTimeInSeconds);
                _hideAnimationDescr
                    .setOnUpdate((float alpha) => { _blockCanvas.alpha = 1f - alpha; })
                    .setOnComplete(()=>
                    {
                        _blockCanvas.alpha = 0f;
                        _blockCanvas.blocksRaycasts = false;
                        gameObject.SetActive(false);
                    });
            }
            else
            {
                _blockCanvas.alpha = 0f;
                _blockCanvas.blocksRaycasts = false;
                gameObject.SetActive(false);
            }
        }

        private void ShowOrHideView(bool showView, bool animation)
        {
            if (showView)
            {
                Debug.Log($"Show loading screen. With animation? - {animation}!");
                Show(isAnimated: animation);
            }
            else
            {
                Debug.Log($"Hide loading screen. With animation? - {animation}!");
                Hide(animation);
            }
        }
    }
}
