namespace Infra.AtoB
{
    /// <summary>
    /// What an A-to-B animation is handed; the extended data carries the path and the object.
    /// </summary>
    public class AtoBDataBase
    {
    }
}
