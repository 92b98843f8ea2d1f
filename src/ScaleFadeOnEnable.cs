/*
 * On enable, grows the object from zero to _scaleTo while fading _imageToFade from opaque to
 * clear, both driven by one exponential ease-out value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScaleFadeOnEnable : MonoBehaviour
{
    [SerializeField] private float _duration = 2f;
    [SerializeField] private float _scaleTo = 3f;
    [SerializeField] private Image _imageToFade;

    void OnEnable()
    {
        LeanTween.cancel(gameObject);
        transform.localScale = Vector3.zero;
        Color baseColor = _imageToFade.color;
        LeanTween.value(gameObject, 0, 1, _duration).setEaseOutExpo().setOnUpdate((val) =>
        {
            transform.localScale = Vector3.one * val * _scaleTo;
            // Alpha is 1 - val, so the fade always starts fully opaque whatever alpha the image
            // had before.
            baseColor.a = 1 - val;
            _imageToFade.color = baseColor;
        });
    }

    private void OnDestroy()
    {
        LeanTween.cancel(gameObject);
    }
}
