// Stand-in for the Unity engine's object registry and script lifecycle (Awake, OnEnable, Start, Update, OnDisable, OnDestroy).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        internal static readonly List<GameObject> GameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly List<ScriptableObject> Assets = new List<ScriptableObject>();
        private static readonly List<Component> LoadComponents = new List<Component>();
        private static readonly List<ScriptableObject> LoadAssets = new List<ScriptableObject>();
        private static readonly ConcurrentDictionary<Type, Messages> MessageCache = new ConcurrentDictionary<Type, Messages>();
        private static readonly ConcurrentDictionary<Type, int> OrderCache = new ConcurrentDictionary<Type, int>();
        private static MonoBehaviour[] _sorted;
        private static int _createCounter;
        private static bool _loading;

        private sealed class Messages
        {
            public MethodInfo Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnApplicationFocus, OnApplicationPause;
        }

        private static Messages MessagesOf(Type type)
        {
            return MessageCache.GetOrAdd(type, t => new Messages
            {
                Awake = FindMessage(t, "Awake", false),
                OnEnable = FindMessage(t, "OnEnable", false),
                Start = FindMessage(t, "Start", false),
                Update = FindMessage(t, "Update", false),
                OnDisable = FindMessage(t, "OnDisable", false),
                OnDestroy = FindMessage(t, "OnDestroy", false),
                OnApplicationFocus = FindMessage(t, "OnApplicationFocus", true),
                OnApplicationPause = FindMessage(t, "OnApplicationPause", true)
            });
        }

        private static MethodInfo FindMessage(Type type, string name, bool boolArgument)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var parameters = method.GetParameters();
                    if (method.Name == name && !method.IsGenericMethodDefinition &&
                        (boolArgument ? parameters.Length == 1 && parameters[0].ParameterType == typeof(bool) : parameters.Length == 0))
                    {
                        return method;
                    }
                }
            }
            return null;
        }

        private static object Call(MonoBehaviour behaviour, MethodInfo method, params object[] args)
        {
            return method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        private static int ExecutionOrder(Type type)
        {
            return OrderCache.GetOrAdd(type, t => t.GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0);
        }

        private static MonoBehaviour[] Sorted()
        {
            return _sorted ??= Behaviours.OrderBy(b => ExecutionOrder(b.GetType())).ThenBy(b => b._createIndex).ToArray();
        }

        internal static void RegisterAsset(ScriptableObject asset)
        {
            Assets.Add(asset);
            if (_loading)
            {
                LoadAssets.Add(asset);
            }
        }

        internal static void ComponentsCreated(IList<Component> components)
        {
            var behaviours = components.OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in behaviours)
            {
                behaviour._createIndex = ++_createCounter;
                Behaviours.Add(behaviour);
            }
            _sorted = null;
            if (_loading)
            {
                LoadComponents.AddRange(components);
                return;
            }
            if (Injector != null)
            {
                foreach (var behaviour in behaviours)
                {
                    Injector(behaviour);
                }
            }
            foreach (var behaviour in behaviours)
            {
                Activate(behaviour);
            }
        }

        private static void Activate(MonoBehaviour behaviour)
        {
            if (behaviour._destroyed || !behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            var messages = MessagesOf(behaviour.GetType());
            if (!behaviour._awoken)
            {
                behaviour._awoken = true;
                Call(behaviour, messages.Awake);
                if (behaviour._destroyed || !behaviour.gameObject.activeInHierarchy)
                {
                    return;
                }
            }
            if (behaviour.enabled && !behaviour._enabledCalled)
            {
                behaviour._enabledCalled = true;
                Call(behaviour, messages.OnEnable);
            }
        }

        private static void Deactivate(MonoBehaviour behaviour)
        {
            CoroutineRunner.StopAll(behaviour);
            if (behaviour._enabledCalled)
            {
                behaviour._enabledCalled = false;
                Call(behaviour, MessagesOf(behaviour.GetType()).OnDisable);
            }
        }

        private static List<GameObject> Hierarchy(GameObject root, bool activeOnly)
        {
            var result = new List<GameObject>();
            void Walk(GameObject go)
            {
                result.Add(go);
                foreach (var child in go.transform._children.ToArray())
                {
                    if (!activeOnly || child.gameObject._activeSelf)
                    {
                        Walk(child.gameObject);
                    }
                }
            }
            Walk(root);
            return result;
        }

        private static List<MonoBehaviour> BehavioursIn(IEnumerable<GameObject> objects)
        {
            return objects.SelectMany(go => go._components.OfType<MonoBehaviour>()).ToList();
        }

        internal static void ActiveMaybeChanged(GameObject go, bool wasActive)
        {
            var nowActive = go.activeInHierarchy;
            if (_loading || wasActive == nowActive)
            {
                return;
            }
            foreach (var behaviour in BehavioursIn(Hierarchy(go, true)))
            {
                if (nowActive)
                {
                    Activate(behaviour);
                }
                else
                {
                    Deactivate(behaviour);
                }
            }
        }

        internal static void DestroyObject(Object obj)
        {
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform transform:
                    Debug.LogError($"Destroying the Transform of '{transform.name}' is not permitted; destroy the GameObject instead.");
                    break;
                case Component component:
                    DestroyComponent(component);
                    break;
                // A destroyed ScriptableObject gets no OnDisable or OnDestroy here, unlike Unity,
                // which calls both.
                case ScriptableObject asset:
                    asset._destroyed = true;
                    Assets.Remove(asset);
                    break;
                default:
                    obj._destroyed = true;
                    break;
            }
        }

        private static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                Deactivate(behaviour);
                if (behaviour._awoken)
                {
                    Call(behaviour, MessagesOf(behaviour.GetType()).OnDestroy);
                }
                Behaviours.Remove(behaviour);
                _sorted = null;
            }
            component._destroyed = true;
            component.gameObject._components.Remove(component);
        }

        private static void DestroyGameObject(GameObject root)
        {
            var objects = Hierarchy(root, false);
            foreach (var behaviour in BehavioursIn(objects))
            {
                Deactivate(behaviour);
            }
            foreach (var go in objects)
            {
                foreach (var component in go._components.ToArray())
                {
                    if (component is MonoBehaviour behaviour && !behaviour._destroyed)
                    {
                        CoroutineRunner.StopAll(behaviour);
                        if (behaviour._awoken)
                        {
                            Call(behaviour, MessagesOf(behaviour.GetType()).OnDestroy);
                        }
                        Behaviours.Remove(behaviour);
                    }
                    component._destroyed = true;
                }
            }
            foreach (var go in objects)
            {
                go._destroyed = true;
                GameObjects.Remove(go);
            }
            root.transform.Detach();
            _sorted = null;
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (var go in GameObjects.ToArray())
            {
                if (go._destroyed || !includeInactive && !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (var component in go._components.ToArray())
                {
                    if (type.IsInstanceOfType(component))
                    {
                        yield return component;
                    }
                }
            }
            foreach (var asset in Assets.ToArray())
            {
                if (type.IsInstanceOfType(asset))
                {
                    yield return asset;
                }
            }
        }
    }
}
