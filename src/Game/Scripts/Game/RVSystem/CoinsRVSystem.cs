/*
 * Serializable settings pair: a per-day limit count and a float coin amount.
 */
using System;

namespace Game.Scripts.Game.RVSystem
{
    [Serializable]
    public class CoinsRVSystem
    {
        public int CoinsRVLimitPerDay;
        public float CoinsRVAmount;
    }
}
