/*
 * Reward currencies, with fixed values 0 for Coins and 1 for Energy.
 */
namespace ColorGarden
{
    public enum RewardType
    {
        Coins = 0,
        Energy = 1,
    }
}
