// Stand-in for the Unity engine's Material, Sprite and SpriteRenderer (plain data, nothing is drawn).
namespace UnityEngine
{
    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        [field: SerializeField]
        public Color color { get; set; } = Color.white;
    }
}
