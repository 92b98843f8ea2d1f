/*
 * Makes an element pulse with a looping ping-pong scale tween that ignores time scale while the
 * object is enabled. With UntilClicked set, the first button click stores a PlayerPrefs flag under
 * the object's name, and that flag stops all later pulsing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Breather : MonoBehaviour
{
    public bool UntilClicked = false;
    public float StartDelay = 2f;
    public float Duration = 0.8f;
    public float ScaleAmount = 1.14f;

    private Vector3 baseScale;

    private void Start()
    {
        baseScale = transform.localScale;
        if (UntilClicked)
        {
            // Objects that share a name also share this flag. Once the flag is stored, no listener
            // is added, and a Button on this object is needed only when the flag is not yet set.
            if (PlayerPrefs.GetInt(gameObject.name, 0) == 1)
                return;

            GetComponent<Button>().onClick.AddListener(OnClick);
        }
    }

    private void OnEnable()
    {
        Breath();
    }

    private void OnDisable()
    {
        Dismiss();
    }

    private void Dismiss()
    {
        LeanTween.cancel(gameObject);
        // Restores the scale that Start captured, so a cancelled pulse does not leave the object
        // part-way enlarged.
        transform.localScale = baseScale;
    }

    private void OnClick()
    {
        PlayerPrefs.SetInt(gameObject.name, 1);
        Dismiss();
    }

    private IEnumerator DelayedStart()
    {
        yield return new WaitForSecondsRealtime(StartDelay);
        Breath();
    }

    private void Breath()
    {
        if (UntilClicked && PlayerPrefs.GetInt(gameObject.name, 0) == 1)
            return;

        // The target scale is absolute, not relative to baseScale: a ScaleAmount of 1.14 always
        // pulses toward (1.14, 1.14, 1.14).
        LeanTween.scale(gameObject,
            Vector3.one * ScaleAmount, Duration).setEase(LeanTweenType.easeInOutSine).setLoopPingPong().setIgnoreTimeScale(true);
    }
}
