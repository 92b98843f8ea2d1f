// Stand-in for the Unity engine's Object base class (identity, "fake null", destroy, instantiate, find).
using System;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextInstanceId;
        private int _instanceId = ++_nextInstanceId;
        private string _name = "";
        internal bool _destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        internal virtual Object ShallowCopy()
        {
            var copy = (Object)MemberwiseClone();
            copy._instanceId = ++_nextInstanceId;
            copy._destroyed = false;
            return copy;
        }

        public override string ToString()
        {
            return name;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other is null && _destroyed;
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (a is null)
            {
                return b is null || b._destroyed;
            }
            if (b is null)
            {
                return a._destroyed;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static void Destroy(Object obj)
        {
            if (obj is null || obj._destroyed)
            {
                return;
            }
            EngineHost.DestroyObject(obj);
        }

        /// <summary>
        /// Empty in this stub; Unity keeps the target alive across scene loads, but nothing is
        /// marked here.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent);
        }

        public static T FindObjectOfType<T>(bool includeInactive) where T : Object
        {
            return (T)FindObjectOfType(typeof(T), includeInactive);
        }

        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            return EngineHost.FindObjects(type, includeInactive).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>(false);
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            return EngineHost.FindObjects(typeof(T), includeInactive).Cast<T>().ToArray();
        }
    }
}
