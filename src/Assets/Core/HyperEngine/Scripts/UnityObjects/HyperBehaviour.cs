using Assets.Core.HyperEngine.Scripts.Engine.Config;
using UnityEngine;

namespace Assets.Core.HyperEngine.Scripts.UnityObjects
{
    /// <summary>
    /// Behaviour of a game that runs on the engine config T; Awake and OnDestroy are handed on to
    /// the game's own hooks.
    /// </summary>
    public abstract class HyperBehaviour<T> : MonoBehaviour where T : BaseGameConfiguration
    {
        protected virtual void Awake()
        {
            OnHyperAwake();
        }

        protected virtual void OnDestroy()
        {
            OnHyperDestroy();
        }

        protected abstract void OnHyperAwake();

        protected abstract void OnHyperDestroy();
    }
}
