/*
 * ScriptableObject asset holding economy settings, of which Json.NET serializes only the fields
 * marked JsonProperty. Unity calls OnValidate when values change in the editor, and it clamps each
 * value to at least 1.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Core.HyperEngine.Scripts.Engine.Config
{
    [CreateAssetMenu(fileName = "New basic hyper configuration", menuName = "Hyper Engine/New basic configuration file")]
    [JsonObject(MemberSerialization.OptIn)]
    public class BaseGameConfiguration : ScriptableObject
    {
        [JsonProperty] public int BonusCurrencyAmount = 1000;
        [JsonProperty] public int BonusDurationMinutes = 60;
        [JsonProperty] public int CollectiblePrice = 1000;

        private void OnValidate()
        {
            // Clamping rules out zero or negative values, so an entry of -5 is stored as 1.
            BonusCurrencyAmount = Mathf.Max(1, BonusCurrencyAmount);
            BonusDurationMinutes = Mathf.Max(1, BonusDurationMinutes);
            CollectiblePrice = Mathf.Max(1, CollectiblePrice);
        }
    }
}
