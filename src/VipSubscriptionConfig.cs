/*
 * Asset holding VIP subscription tuning numbers, created from the asset menu and edited in the
 * inspector.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "VipSubscription Config")]
public class VipSubscriptionConfig : ScriptableObject
{
    public int EnergyInstantly = 10;
    public int VipEnergyPerDurationMultiplier = 2;
    public float BoostCoinsPerMinMultiplier = 1.5f;
}
