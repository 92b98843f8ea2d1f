/*
 * Abstract controller base taking a ControllerFactory that it does not store.
 */
namespace Infra.Controllers.Core
{
    public abstract class ControllerBase
    {
        protected ControllerBase(ControllerFactory controllerFactory)
        {
        }

        protected abstract void OnStart();
    }
}
