using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI
{
    public class StarProgression : MonoBehaviour
    {
        [SerializeField] private Image _fill;

        /// <summary>
        /// Share of the tile drawn, 0 to 1.
        /// </summary>
        public void SetProgress(float value)
        {
            _fill.fillAmount = value;
        }
    }
}
