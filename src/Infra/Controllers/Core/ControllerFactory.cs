namespace Infra.Controllers.Core
{
    /// <summary>
    /// Passed to every controller the container builds.
    /// </summary>
    public class ControllerFactory
    {
    }
}
