/*
 * Recommends 2 stars or 1 by comparing the cost of the remaining blocks with the coins already
 * paid.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace Game.Scripts.Game.RecommendLevel
{
    public class SecondRecommendedStar : IRecommendWay
    {
        private readonly double _currentPaidCoinsAmount;
        private readonly long _decorationCost;
        /// <summary>
        /// The higher of the only two results CalculateRecommendedStars can give; the other is 1.
        /// </summary>
        private readonly int _maxRecommendedStars = 2;


        public SecondRecommendedStar(double currentPaidCoinsAmount, long decorationCost)
        {
            _currentPaidCoinsAmount = currentPaidCoinsAmount;
            _decorationCost = decorationCost;
        }

        public int RecommendedStarsAmount { get; set; }

        public void CalculateRecommendedStars(int remainingBlocks)
        {
            // int times long widens first, so the product is long. Example: 12 blocks at cost 50
            // give 600.
            long spentCoins =remainingBlocks * _decorationCost ;
            // Strictly less than: 600 against 700 paid gives 2, while 600 against exactly 600
            // gives 1.
            RecommendedStarsAmount = spentCoins < _currentPaidCoinsAmount ? _maxRecommendedStars : 1 ;
        }
    }
}
