namespace Infra.Controllers.Core
{
    public abstract class ControllerBase
    {
        protected readonly ControllerFactory ControllerFactory;

        protected ControllerBase(ControllerFactory controllerFactory)
        {
            ControllerFactory = controllerFactory;
        }

        protected abstract void OnStart();
    }
}
