using System.Collections.Generic;
using UnityEngine;

namespace Game.Scripts.UI
{
    /// <summary>
    /// The three stars a tile can earn, one per height layer.
    /// </summary>
    public class StarComponent : MonoBehaviour
    {
        [SerializeField] private StarView _firstStar;
        [SerializeField] private StarView _secondStar;
        [SerializeField] private StarView _thirdStar;

        public IEnumerable<StarView> StarViews => new[] { _firstStar, _secondStar, _thirdStar };

        /// <summary>
        /// The first amount stars are lit; with animate, those from animateFrom on bump as they light.
        /// </summary>
        public void SetActiveStars(int amount, bool animate, int animateFrom)
        {
            var index = 0;
            foreach (var starView in StarViews)
            {
                starView.gameObject.SetActive(index < amount);
                if (animate && index >= animateFrom && index < amount)
                {
                    GenericAnimations.ScaleBump(starView.gameObject, 1.3f, 0.3f);
                }

                index++;
            }
        }
    }
}
