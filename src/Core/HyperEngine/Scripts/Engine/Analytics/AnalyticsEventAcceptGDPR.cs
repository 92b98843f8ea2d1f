/*
 * Analytics event reported under the GDPR name, keeping the inherited base payload.
 */
namespace Core.HyperEngine.Scripts.Engine.Analytics
{
    public class AnalyticsEventAcceptGDPR : AnalyticsEventBase
    {
        public override string EventName { get { return AnalyticsEventTypes.AcceptGDPR; } }
    }
}
