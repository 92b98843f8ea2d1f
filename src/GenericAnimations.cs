/*
 * Static LeanTween helpers: three fade an alpha from its current value to a target with a sine
 * ease, and one snaps a scale up and springs it back to one. Each helper first cancels every tween
 * on the target GameObject, so a newer call replaces an animation that is still running.
 */
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

public class GenericAnimations : MonoBehaviour
{
    public static void FadeText(TextAdapter adapter, float to = 0f, float time = 0.4f)
    {
        if (adapter == null)
            return;

        LeanTween.cancel(adapter.gameObject);
        // The colour is copied once and each update writes only the alpha into that copy, so any
        // RGB change made during the fade is overwritten with the starting colour.
        Color baseColor = adapter.color;
        LeanTween.value(adapter.gameObject, adapter.color.a, to, time).setEase(LeanTweenType.easeInOutSine).setOnUpdate((
            (float val) =>
            {
                // Unity's null check is also true for a destroyed object, so writes stop if the
                // adapter is destroyed mid-fade.
                if (adapter == null)
                    return;

                baseColor.a = val;
                adapter.color = baseColor;
            }));
    }
    
    public static void FadeUIImage(Image image, float to = 0f, float time = 0.4f)
    {
        if (image == null)
            return;

        LeanTween.cancel(image.gameObject);
        Color baseColor = image.color;
        LeanTween.value(image.gameObject, image.color.a, to, time).setEase(LeanTweenType.easeInOutSine).setOnUpdate((
            (float val) =>
            {
                if (image == null)
                    return;

                baseColor.a = val;
                image.color = baseColor;
            }));
    }    
    
    public static void FadeSpriteRenderer(SpriteRenderer image, float to = 0f, float time = 0.4f)
    {
        if (image == null)
            return;

        LeanTween.cancel(image.gameObject);
        Color baseColor = image.color;
        LeanTween.value(image.gameObject, image.color.a, to, time).setEase(LeanTweenType.easeInOutSine).setOnUpdate((
            (float val) =>
            {
                if (image == null)
                    return;

                baseColor.a = val;
                image.color = baseColor;
            }));
    }

    /// <summary>
    /// No null check. The scale always ends at one whatever it was before; for example, a bump of
    /// 1.2 jumps to 1.2 and then eases back with an overshoot.
    /// </summary>
    public static void ScaleBump(GameObject go, float bumpSize, float duration)
    {
        LeanTween.cancel(go);
        go.transform.localScale = Vector3.one * bumpSize;
        LeanTween.scale(go, Vector3.one, duration).setEase(LeanTweenType.easeOutBack);
    }
}
