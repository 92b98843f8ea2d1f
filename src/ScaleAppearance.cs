/*
 * Each time the object is enabled, scales it from zero back to the scale it had at that moment.
 * Listed sub-objects then pop one after another to unit scale, spread across
 * _fullAppearanceDuration.
 */
using UnityEngine;

using System.Collections;

public class ScaleAppearance : MonoBehaviour
{
    [SerializeField] private float _duration = 0.33f;
    [SerializeField] private bool _easeBack = true;
    [SerializeField] private bool _ignoreTimeScale;

    [SerializeField] private GameObject[] _subObjectsScale;
    [SerializeField] private float _fullAppearanceDuration = 0.5f;

    private Vector3 baseScale;

    private void Start()
    {
        
    }

    private void OnEnable()
    {
        // Captured before zeroing, so the tween restores whatever scale the object had when it was
        // enabled.
        baseScale = transform.localScale;

        transform.localScale = Vector3.zero;

        var ease = _easeBack ? LeanTweenType.easeOutBack : LeanTweenType.easeOutExpo;
        LeanTween.scale(gameObject, baseScale, _duration).setEase(ease).setIgnoreTimeScale(_ignoreTimeScale);
        if (_subObjectsScale.Length > 0)
        {
            StartCoroutine(AnimateSubObjects());
        }
    }

    private IEnumerator AnimateSubObjects()
    {
        foreach (var subObject in _subObjectsScale)
        {
            subObject.transform.localScale = Vector3.zero;
        }
        
        var ease = _easeBack ? LeanTweenType.easeOutBack : LeanTweenType.easeOutExpo;
        for (var i = 0; i < _subObjectsScale.Length; i++)
        {
            // Each sub-object, the first included, waits an equal share: 0.5 s over 4 objects puts
            // 0.125 s before each start. This wait always uses real time, whatever
            // _ignoreTimeScale says.
            yield return new WaitForSecondsRealtime(_fullAppearanceDuration / _subObjectsScale.Length);
            // Sub-objects grow to unit scale, not to their own earlier scale.
            LeanTween.scale(_subObjectsScale[i], Vector3.one, _duration).setEase(ease).setIgnoreTimeScale(_ignoreTimeScale);
        }
    }
}
