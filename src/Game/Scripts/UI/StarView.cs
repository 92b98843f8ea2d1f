using UnityEngine;

namespace Game.Scripts.UI
{
    /// <summary>
    /// One star slot of a tile's progress; its position is where an earned star flies to.
    /// </summary>
    public class StarView : MonoBehaviour
    {
    }
}
