/*
 * Holds an interchangeable IRecommendWay and forwards both the calculation and the result to it.
 * RecommendStarsWay must be set before either member is used.
 */
namespace Game.Scripts.Game.RecommendLevel
{
    public class RecommendedStarsManager
    {
        public IRecommendWay RecommendStarsWay { private get; set; }

        public int RecommendedStarsAmount => RecommendStarsWay.RecommendedStarsAmount;

        public void ExecuteRecommendWay(int remainingBlocks)
        {
            RecommendStarsWay.CalculateRecommendedStars(remainingBlocks);
        }
    }
}
