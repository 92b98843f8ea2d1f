// Stand-in for Zenject's MonoInstaller and SceneContext: installs bindings and injects the scene before Awake.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public abstract class MonoInstaller : MonoBehaviour
    {
        internal DiContainer _container;

        protected DiContainer Container => _container;

        public abstract void InstallBindings();
    }

    [DefaultExecutionOrder(-9999)]
    public class SceneContext : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();

        public DiContainer Container { get; private set; }

        private void Awake()
        {
            Container = new DiContainer();
            Container.Bind<DiContainer>().FromInstance(Container);
            // With an empty list this stub runs every MonoInstaller in the scene; Zenject's
            // SceneContext runs only those it lists.
            var installers = Installers != null && Installers.Count > 0 ? Installers : FindObjectsOfType<MonoInstaller>(true).ToList();
            foreach (var installer in installers)
            {
                installer._container = Container;
                installer.InstallBindings();
            }
            foreach (var behaviour in FindObjectsOfType<MonoBehaviour>(true))
            {
                Container.Inject(behaviour);
            }
            EngineHost.Injector = Container.Inject;
        }
    }
}
