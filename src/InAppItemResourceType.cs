/// <summary>
/// Two in-app item resource kinds: coins and packs.
/// </summary>
public enum InAppItemResourceType
{
    Coins,
    Packs
}
