// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (lifecycle driven by EngineHost).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject _gameObject;

        public GameObject gameObject => _gameObject;

        public Transform transform => _gameObject?.transform;

        public override string name
        {
            get { return _gameObject?.name; }
            set { _gameObject.name = value; }
        }

        internal void Attach(GameObject gameObject)
        {
            _gameObject = gameObject;
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool _enabled = true;

        /// <summary>
        /// Read-only here; Unity's enabled is settable, and setting it runs OnEnable or OnDisable.
        /// </summary>
        public bool enabled
        {
            get { return _enabled; }
        }

        public bool isActiveAndEnabled => _enabled && !_destroyed && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _enabledCalled;
        internal bool _started;
        internal int _createIndex;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new ArgumentNullException(nameof(routine));
            }
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            return CoroutineRunner.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.Owner == this)
            {
                routine.Done = true;
            }
        }

        public void StopAllCoroutines()
        {
            CoroutineRunner.StopAll(this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
