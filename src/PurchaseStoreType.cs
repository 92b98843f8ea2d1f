/// <summary>
/// Three purchase store kinds: VIP, subscription and regular.
/// </summary>
public enum PurchaseStoreType
{
    VipStore,
    SubscriptionStore,
    RegularStore
}
