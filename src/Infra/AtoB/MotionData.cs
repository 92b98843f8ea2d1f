/*
 * Serializable tween settings: a duration of 0.6 by default and a LeanTween ease type.
 */
using System;

namespace Infra.AtoB
{
    [Serializable]
    public class MotionData
    {
        public float Duration = 0.6f;
        public LeanTweenType Ease = LeanTweenType.easeOutSine;
    }
}
