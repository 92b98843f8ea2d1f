/*
 * Turns a force value into device feedback. On iOS it picks a light, medium or heavy haptic
 * impact, and on Android it vibrates with an amplitude scaled from force. Other platforms get no
 * feedback.
 */
using ToolShed.Android.OS;
using UnityEngine;

public static class DeviceVibration
{
    public static void Vibrate(float force)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            TriggerHaptic(force);
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            TriggerAndroidVibration(force);
        }
    }

    private static void TriggerHaptic(float force)
    {
        var type = iOSHapticFeedback.iOSFeedbackType.ImpactLight;
        // Bands are below 0.33 light, below 0.66 medium, otherwise heavy, so 0.5 gives medium.
        if (force < 0.33f)
        {
            type = iOSHapticFeedback.iOSFeedbackType.ImpactLight;
        }
        else if (force < 0.66f)
        {
            type = iOSHapticFeedback.iOSFeedbackType.ImpactMedium;
        }
        else
        {
            type = iOSHapticFeedback.iOSFeedbackType.ImpactHeavy;
        }

        iOSHapticFeedback.Instance.Trigger(type);
    }

    private static void TriggerAndroidVibration(float force)
    {
        // Amplitude is force scaled to 0 to 255 and rounded, so 1 gives 255 and 0.5 gives 128.
        Vibrator.Vibrate(1, Mathf.RoundToInt(force * 255));
    }
}
