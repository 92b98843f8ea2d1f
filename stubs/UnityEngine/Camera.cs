// Stand-in for the Unity engine's Camera (Render clears its target texture and counts renders; no scene is drawn).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public class Camera : Behaviour
    {
        private float? _aspect;

        /// <summary>
        /// Takes the first active, enabled camera of any tag; Unity requires the MainCamera tag.
        /// </summary>
        public static Camera main => EngineHost.FindObjects(typeof(Camera), false).Cast<Camera>().FirstOrDefault(c => c.isActiveAndEnabled);

        public int RenderCount { get; private set; }

        public RenderTexture targetTexture { get; set; }

        [field: SerializeField]
        public int cullingMask { get; set; } = -1;

        [field: SerializeField]
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        [field: SerializeField]
        public Color backgroundColor { get; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);

        public float aspect
        {
            set { _aspect = value; }
        }

        public void ResetAspect()
        {
            _aspect = null;
        }

        public void Render()
        {
            RenderCount++;
            if (targetTexture is not null && (clearFlags == CameraClearFlags.SolidColor || clearFlags == CameraClearFlags.Skybox))
            {
                targetTexture.Fill(backgroundColor);
                targetTexture.Draws.Clear();
            }
        }
    }

    public struct LayerMask
    {
        private static readonly Dictionary<string, int> Layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        public static int GetMask(params string[] layerNames)
        {
            var mask = 0;
            foreach (var layerName in layerNames)
            {
                if (!Layers.TryGetValue(layerName, out var index))
                {
                    // Unknown names get a new layer from 8 up here, while Unity's GetMask skips
                    // names that have no defined layer.
                    index = 8 + Layers.Count(l => l.Value >= 8);
                    Layers[layerName] = index;
                }
                mask |= 1 << index;
            }
            return mask;
        }
    }
}
