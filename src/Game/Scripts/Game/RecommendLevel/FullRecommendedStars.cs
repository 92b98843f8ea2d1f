/*
 * Recommendation rule that gives the full three stars only when the coins on hand strictly exceed
 * the decoration cost times the remaining blocks, and zero otherwise. With cost 100 and 5 blocks,
 * 600 coins give 3 and exactly 500 give 0.
 */
namespace Game.Scripts.Game.RecommendLevel
{
    public class FullRecommendedStars : IRecommendWay
    {
        private readonly double _currentPaidCoinsAmount;
        private readonly long _decorationCost;
        private readonly int _maxRecommendedStars = 3;

        public FullRecommendedStars(double currentPaidCoinsAmount, long decorationCost)
        {
            _currentPaidCoinsAmount = currentPaidCoinsAmount;
            _decorationCost = decorationCost;
        }

        public int RecommendedStarsAmount { get; set; }

        public void CalculateRecommendedStars(int remainingBlocks)
        {
            // The cost is multiplied in long before being compared with the double coin amount.
            long totalCost = _decorationCost * remainingBlocks;
            RecommendedStarsAmount = totalCost < _currentPaidCoinsAmount ? _maxRecommendedStars : 0;
        }
    }
}
