/*
 * Asset made from the editor's create menu that exposes one serialized MotionData, read-only,
 * through Data.
 */
using UnityEngine;

namespace Infra.AtoB
{
    [CreateAssetMenu(fileName = "Motion Preset")]
    public class MotionPresetScriptable : ScriptableObject
    {
        [SerializeField] private MotionData _data;

        public MotionData Data => _data;
    }
}
