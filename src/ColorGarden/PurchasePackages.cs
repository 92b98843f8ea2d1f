/*
 * Store product id strings for coin and pack offers in small, medium and large sizes. Each has a
 * VIP counterpart whose id appends ".vip" to the regular one. The @ prefix on the pack ids changes
 * nothing, because they contain no escapes.
 */
namespace ColorGarden
{
    public class PurchasePackages
    {
        public const string SMALL_COINS_ID = "colorgarden.coins.small";
        public const string MEDIUM_COINS_ID = "colorgarden.coins.medium";
        public const string LARGE_COINS_ID = "colorgarden.coins.large";

        public const string SMALL_PACKS_ID = @"colorgarden.packs.small";
        public const string MEDIUM_PACKS_ID = @"colorgarden.packs.medium";
        public const string LARGE_PACKS_ID = @"colorgarden.packs.large";

        public const string VIP_SMALL_COINS_ID = "colorgarden.coins.small.vip";
        public const string VIP_MEDIUM_COINS_ID = "colorgarden.coins.medium.vip";
        public const string VIP_LARGE_COINS_ID = "colorgarden.coins.large.vip";

        public const string VIP_SMALL_PACKS_ID = @"colorgarden.packs.small.vip";
        public const string VIP_MEDIUM_PACKS_ID = @"colorgarden.packs.medium.vip";
        public const string VIP_LARGE_PACKS_ID = @"colorgarden.packs.large.vip";
    }
}
