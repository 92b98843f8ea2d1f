using UnityEngine;

namespace Game.Scripts.UI
{
    /// <summary>
    /// Shows or hides its object; an animated show grows it from nothing to its own scale.
    /// </summary>
    public class UIAppearance : MonoBehaviour
    {
        private const float AnimationTime = 0.25f;

        private Vector3 _baseScale;

        protected virtual void Awake()
        {
            _baseScale = transform.localScale;
        }

        public void Show(bool show, bool animated = false)
        {
            LeanTween.cancel(gameObject);
            gameObject.SetActive(show);
            if (!show)
            {
                return;
            }

            transform.localScale = animated ? Vector3.zero : _baseScale;
            if (animated)
            {
                LeanTween.scale(gameObject, _baseScale, AnimationTime).setEase(LeanTweenType.easeOutBack);
            }
        }
    }
}
