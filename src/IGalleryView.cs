/*
 * Gallery view that can be closed and refreshed.
 */
using Game.ElroTec.Scripts.Common;

public interface IGalleryView : IView, ICloseView
{
    void UpdateGallery();
}
