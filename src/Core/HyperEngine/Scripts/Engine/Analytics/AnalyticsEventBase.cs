using System.Collections.Generic;

namespace Core.HyperEngine.Scripts.Engine.Analytics
{
    public abstract class AnalyticsEventBase
    {
        public abstract string EventName { get; }

        /// <summary>
        /// A fresh payload on each read, so subclasses can add their own keys to it.
        /// </summary>
        public virtual Dictionary<string, object> Data => new Dictionary<string, object>();
    }
}
