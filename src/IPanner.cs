/// <summary>
/// Camera panner contract: reset position, reset zoom, enter game mode.
/// </summary>
public interface IPanner
{
    void ResetPosition();
    void ResetZoom();
    void EnteredGameMode();
}
