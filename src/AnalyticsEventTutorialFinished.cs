/*
 * Analytics event reported under the tutorial-end name, whose payload is the base data plus a
 * TutorialEnd flag set to true.
 */
using System.Collections.Generic;
using Core.HyperEngine.Scripts.Engine.Analytics;

public class AnalyticsEventTutorialFinished : AnalyticsEventBase
{
    public override string EventName { get { return AnalyticsEventTypes.TutorialFinished; } }

    public override Dictionary<string, object> Data
    {
        get
        {
            var freshData = base.Data;
            // Add throws if the base data already holds a TutorialEnd key.
            freshData.Add("TutorialEnd", true);
            return freshData;
        }
    }
}
