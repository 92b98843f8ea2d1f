namespace Infra.AudioManager
{
    /// <summary>
    /// OneShot layers over what the group plays; AudioClip replaces the group's clip.
    /// </summary>
    public enum PlayType
    {
        OneShot,
        AudioClip
    }
}
