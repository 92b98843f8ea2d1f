/*
 * Tutorial overlay that switches between three blocking modes: everything, only the top bar, or
 * everything except one target element. Each mode activates the overlay and toggles its blocker
 * objects, and SetBlockerOff hides the whole overlay. The all-except mode places a fake button
 * over the target and moves four blocker rects around it in world space.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ColorGarden
{
    public class TutorialScreenBlocker : MonoBehaviour
    {
        [SerializeField] private GameObject _everythingBlocker;
        [SerializeField] private GameObject _topBarBlocker;
        [SerializeField] private GameObject _allElseBlocker;
        [SerializeField] private CanvasScaler _canvasScaler;
        [SerializeField] private RectTransform _northBlocker;
        [SerializeField] private RectTransform _southBlocker;
        [SerializeField] private RectTransform _eastBlocker;
        [SerializeField] private RectTransform _westBlocker;
        
        [SerializeField] private Button _fakeButton;
        
        [SerializeField] private TutorialTipHand _tutorialHand;
        public TutorialTipHand TutorialHand => _tutorialHand;

        public void SetBlockerOff()
        {
            gameObject.SetActive(false);
        }

        public void BlockEverything()
        {
            gameObject.SetActive(true);
            _everythingBlocker.SetActive(true);
            _fakeButton.gameObject.SetActive(false);
        }

        public void BlockAllElse(RectTransform uiPressable, Action onFakeButtonPress = null)
        {
            gameObject.SetActive(true);
            _allElseBlocker.SetActive(true);
            _topBarBlocker.SetActive(false);
            _everythingBlocker.SetActive(false);
            // The fake button is shown only when a callback is given. Listeners are cleared first
            // so repeated calls do not stack handlers.
            _fakeButton.gameObject.SetActive(onFakeButtonPress != null);
            _fakeButton.onClick.RemoveAllListeners();
            _fakeButton.onClick.AddListener(() => onFakeButtonPress());
            _fakeButton.transform.position = uiPressable.position;
            (_fakeButton.transform as RectTransform).sizeDelta = uiPressable.rect.size;
            
            var fakeButtonWorldCorners = new Vector3[4];
            uiPressable.GetWorldCorners(fakeButtonWorldCorners);
            
            var fakeButtonWidth = GetWidthByCorners(fakeButtonWorldCorners);
            var fakeButtonHeight = GetHeightByCorners(fakeButtonWorldCorners);
            
            var northBlockerWorldCorners = new Vector3[4];
            _northBlocker.GetWorldCorners(northBlockerWorldCorners);
            
            // All four offsets use the north blocker's world width and height, plus or minus half
            // the target's size. They set each blocker's pivot position, so the layout depends on
            // how each rect's pivot is configured.
            _northBlocker.position = uiPressable.position
                - new Vector3(
                    GetWidthByCorners(northBlockerWorldCorners) - fakeButtonWidth / 2,
                    -fakeButtonHeight / 2,
                    0);
            
            _southBlocker.position = uiPressable.position
                + new Vector3(
                    -fakeButtonWidth / 2,
                    -GetHeightByCorners(northBlockerWorldCorners) - fakeButtonHeight / 2,
                    0);
            
            _eastBlocker.position = uiPressable.position
                - new Vector3(
                    GetWidthByCorners(northBlockerWorldCorners) + fakeButtonWidth / 2,
                    GetHeightByCorners(northBlockerWorldCorners) - fakeButtonHeight / 2,
                    0);
            
            _westBlocker.position = uiPressable.position
                + new Vector3(
                    (fakeButtonWidth) / 2,
                    -fakeButtonHeight / 2,
                    0);
        }

        /// <summary>
        /// GetWorldCorners returns bottom-left, top-left, top-right, bottom-right. So width is
        /// top-right x minus top-left x, and height is top-left y minus bottom-left y, both in
        /// world units.
        /// </summary>
        private float GetWidthByCorners(Vector3[] corners)
        {
            return corners[2].x - corners[1].x;
        }
        
        private float GetHeightByCorners(Vector3[] corners)
        {
            return corners[1].y - corners[0].y;
        }

        public void BlockTopBar()
        {
            gameObject.SetActive(true);
            _topBarBlocker.SetActive(true);
            _allElseBlocker.SetActive(false);
            _everythingBlocker.SetActive(false);
            _fakeButton.gameObject.SetActive(false);
        }
    }
}
