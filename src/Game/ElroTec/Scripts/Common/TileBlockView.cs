/*
 * Holds a block's coordinates and kind id separately from its drawn flag, which SetDrawn keeps in
 * step with the image tint.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.ElroTec.Scripts.Common
{
    /// <summary>
    /// One block of the open tile, grey until the player draws it.
    /// </summary>
    public class TileBlockView : DraggbleObject
    {
        private static readonly Color NotDrawnColor = new Color(0.5f, 0.5f, 0.5f, 1f);

        [SerializeField] private Image _image;

        public Vector3Int Coord { get; private set; }
        public int Id { get; private set; }
        public bool IsDrawn { get; private set; }

        public void SetBlock(Vector3Int coord, int id)
        {
            Coord = coord;
            Id = id;
        }

        public void SetDrawn(bool isDrawn)
        {
            IsDrawn = isDrawn;
            // White leaves the sprite untinted, while an undrawn block multiplies it by an opaque
            // half grey.
            _image.color = isDrawn ? Color.white : NotDrawnColor;
        }
    }
}
