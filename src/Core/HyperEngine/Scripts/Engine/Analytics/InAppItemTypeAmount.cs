/*
 * Serializable map from an in-app item type key to a numeric amount, written by Json.NET through
 * JsonProperty.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Core.HyperEngine.Scripts.Engine.Analytics
{
    [JsonObject]
    public class InAppItemTypeAmount
    {
        [JsonProperty] public readonly Dictionary<string, double> InAppItemTypeAmountDictionary = new Dictionary<string, double>();

        public void AddInAppItemTypeAmount(string key, double amount)
        {
            // An existing key is overwritten, not summed: adding 5 and then 3 for the same key
            // leaves 3.
            if (InAppItemTypeAmountDictionary.ContainsKey(key))
            {
                InAppItemTypeAmountDictionary[key] = amount;
                return;
            }

            InAppItemTypeAmountDictionary.Add(key, amount);
        }
    }
}
