// Stand-in for the Unity engine's GameObject (plain .NET, no renderer).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        private readonly RectTransform _transform;
        internal bool _activeSelf = true;

        public GameObject(string name) : this(name, Type.EmptyTypes)
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _transform = new RectTransform();
            _transform.Attach(this);
            _components.Add(_transform);
            EngineHost.GameObjects.Add(this);
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform => _transform;

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                var parent = _transform.parent;
                return _activeSelf && !_destroyed && (parent is null || parent.gameObject.activeInHierarchy);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            var component = AddComponentRaw(componentType);
            if (!(component is Transform))
            {
                EngineHost.ComponentsCreated(new List<Component> { component });
            }
            return component;
        }

        internal Component AddComponentRaw(Type componentType, bool addRequired = true)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return _transform;
            }
            if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                throw new ArgumentException($"AddComponent: '{componentType}' is not a concrete Component type");
            }
            foreach (var require in addRequired ? componentType.GetCustomAttributes<RequireComponent>(true) : Enumerable.Empty<RequireComponent>())
            {
                if (require.m_Type0 != null && GetComponent(require.m_Type0) is null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.Attach(this);
            _components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var component in _components)
            {
                if (component is T match)
                {
                    return match;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            return _components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            return _components.OfType<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            result.AddRange(go._components.OfType<T>());
            foreach (var child in go._transform._children)
            {
                CollectInChildren(child.gameObject, includeInactive, result);
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            var wasActive = activeInHierarchy;
            _activeSelf = value;
            EngineHost.ActiveMaybeChanged(this, wasActive);
        }
    }
}
