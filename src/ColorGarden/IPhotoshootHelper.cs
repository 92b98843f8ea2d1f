/*
 * Contract for saving a photo for sharing, returning a string result.
 */
namespace ColorGarden
{
    public interface IPhotoshootHelper
    {
        string SavePhotoForSharing();
    }
}
