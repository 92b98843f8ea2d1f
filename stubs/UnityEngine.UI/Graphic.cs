// Stand-in for Unity UI's Graphic family (Image, RawImage): colour and content as plain state.
namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        [field: SerializeField]
        public virtual Color color { get; set; } = Color.white;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private float _fillAmount = 1f;

        [field: SerializeField]
        public Sprite sprite { get; set; }

        public float alphaHitTestMinimumThreshold { get; set; }

        /// <summary>
        /// Write-only here; Unity's fillAmount can also be read.
        /// </summary>
        public float fillAmount
        {
            set { _fillAmount = Mathf.Clamp01(value); }
        }
    }

    public class RawImage : MaskableGraphic
    {
        [field: SerializeField]
        public Texture texture { get; set; }
    }

    public class CanvasScaler : Behaviour
    {
    }
}
