/// <summary>
/// Screen modes, with fixed values 0 for World and 1 for Game.
/// </summary>
public enum ScreenStates
{
    World = 0,
    Game = 1,
}
