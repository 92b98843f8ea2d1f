/*
 * Scales its object once, at Start, by interpolating between fixed scales for three reference
 * aspect ratios. Narrower screens move toward the iPhone X value and wider screens toward the iPad
 * value.
 */
using UnityEngine;

namespace ColorGarden
{
    public class TileToScreenFitter : MonoBehaviour
    {
        private const float FIT_ASPECT = 0.5625f;
        private const float IOSX_ASPECT = 0.46125463f;
        private const float IPAD_ASPECT = 0.75f;
        
        private const float FIT_SCALE = 0.47f;
        private const float IOSX_SCALE = 0.39f;
        private const float IPAD_SCALE = 0.65f;

        private void Start()
        {
            float userAspect = (float)Screen.width / (float)Screen.height;
            if (userAspect <= FIT_ASPECT)
            {
                float f1 = FIT_ASPECT - userAspect;
                float f2 = FIT_ASPECT - IOSX_ASPECT;
                // Unclamped, so aspects beyond the references extrapolate. For example, an aspect
                // of 0.5 gives t ≈ 0.0625 / 0.0987 ≈ 0.63 and a scale of about 0.47 − 0.08 × 0.63
                // ≈ 0.42.
                float factor = Mathf.LerpUnclamped(FIT_SCALE, IOSX_SCALE, f1/f2);
                transform.localScale = Vector3.one * factor;
            }
            else
            {
                float f1 = userAspect - FIT_ASPECT;
                float f2 = IPAD_ASPECT - FIT_ASPECT;
                // At an aspect of 0.75, t is exactly 1, which gives 0.65.
                float factor = Mathf.LerpUnclamped(FIT_SCALE, IPAD_SCALE, f1/f2);
                transform.localScale = Vector3.one * factor;
            }
        }
    }
}
