/*
 * Gives a UI object a brief punch. Each Hit snaps it to hitSize times the scale recorded in Awake,
 * then tweens it back to that scale over animationTime with LeanTween, using the inspector curve
 * or ease-out-sine.
 */
using UnityEngine;

namespace Assets.Game.Scripts.UI
{
    public class HitScaler : MonoBehaviour
    {
        [SerializeField]
        private float animationTime = 0.1f;
        [SerializeField]
        private float hitSize = 1.1f;

        private Vector3 baseScale;

        [SerializeField]
        private AnimationCurve customCurve;
        [SerializeField]
        private bool useCustomCurve;

        private AnimationCurve curve;

        private void Awake()
        {
            baseScale = transform.localScale;
        }

        public void Hit(float force = 1f)
        {
            // Cancelling the running tween first means rapid hits restart from the same enlarged
            // size instead of compounding, because the target is always baseScale.
            LeanTween.cancel(gameObject);
            transform.localScale = baseScale * hitSize;
            if (useCustomCurve)
            {
                LeanTween.scale(gameObject, baseScale, animationTime)
                    .setEase(customCurve);
            }
            else
            {
                LeanTween.scale(gameObject, baseScale, animationTime)
                    .setEase(LeanTweenType.easeOutSine);
            }
        }
    }
}
