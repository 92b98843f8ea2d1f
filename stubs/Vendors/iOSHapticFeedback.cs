// Stand-in for the iOS haptic feedback plugin (triggers are recorded).
using System.Collections.Generic;

public class iOSHapticFeedback
{
    public enum iOSFeedbackType
    {
        ImpactLight,
        ImpactMedium,
        ImpactHeavy
    }

    private static iOSHapticFeedback _instance;

    public readonly List<iOSFeedbackType> Triggered = new List<iOSFeedbackType>();

    public static iOSHapticFeedback Instance => _instance ??= new iOSHapticFeedback();

    public void Trigger(iOSFeedbackType feedbackType)
    {
        Triggered.Add(feedbackType);
    }

    internal static void ResetStatics()
    {
        _instance = null;
    }
}
