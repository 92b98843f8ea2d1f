using System;

public static class TimeSpanUtil
{
    /// <summary>
    /// Minutes and seconds, e.g. 1 minute 5 seconds reads "01:05".
    /// </summary>
    public static string GetFormattedTime(TimeSpan timeSpan)
    {
        return $"{(int) timeSpan.TotalMinutes:00}:{timeSpan.Seconds:00}";
    }
}
