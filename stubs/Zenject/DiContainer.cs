// Stand-in for Zenject's DiContainer: a small container with the binding calls the game's installer uses.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenject
{
    public class DiContainer
    {
        private static readonly ConcurrentDictionary<Type, MemberInfo[]> Plans = new ConcurrentDictionary<Type, MemberInfo[]>();
        private readonly List<Binding> _bindings = new List<Binding>();
        private readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();
        private readonly HashSet<Type> _constructing = new HashSet<Type>();

        public BindBuilder Bind<TContract>()
        {
            return Bind(typeof(TContract));
        }

        public BindBuilder Bind(Type contractType)
        {
            return Add(new[] { contractType }, contractType);
        }

        private BindBuilder Add(IEnumerable<Type> contracts, Type concrete)
        {
            var binding = new Binding { Contracts = contracts.ToList(), Concrete = concrete };
            _bindings.Add(binding);
            return new BindBuilder(binding);
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        public object Resolve(Type contractType)
        {
            return ResolveFor(contractType, null, null);
        }

        public void Inject(object injectable)
        {
            var target = injectable.GetType();
            foreach (var member in InjectMembers(target))
            {
                var id = member.GetCustomAttribute<InjectAttribute>().Id;
                switch (member)
                {
                    case FieldInfo field:
                        field.SetValue(injectable, ResolveFor(field.FieldType, id, target));
                        break;
                    case PropertyInfo property:
                        property.SetValue(injectable, ResolveFor(property.PropertyType, id, target));
                        break;
                    case MethodInfo method:
                        var args = method.GetParameters().Select(p => ResolveParameter(p, target)).ToArray();
                        method.Invoke(injectable, BindingFlags.DoNotWrapExceptions, null, args, null);
                        break;
                }
            }
        }

        private static MemberInfo[] InjectMembers(Type type)
        {
            return Plans.GetOrAdd(type, t =>
            {
                var chain = new List<Type>();
                for (var c = t; c != null && c != typeof(object); c = c.BaseType)
                {
                    chain.Insert(0, c);
                }
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                return chain.SelectMany(c => c.GetMembers(flags))
                    .Where(m => (m is FieldInfo || m is PropertyInfo || m is MethodInfo) && m.IsDefined(typeof(InjectAttribute), false))
                    .OrderBy(m => m is MethodInfo ? 1 : 0)
                    .ToArray();
            });
        }

        /// <summary>
        /// A List&lt;T&gt; contract needs a binding of its own here. Zenject instead fills such a
        /// list with every binding of T.
        /// </summary>
        private object ResolveFor(Type contractType, object id, Type target)
        {
            var binding = Find(contractType, id);
            if (binding == null)
            {
                var idText = id == null ? "" : $" (id '{id}')";
                var targetText = target == null ? "" : $" while injecting '{target.Name}'";
                throw new ZenjectException($"Unable to resolve '{contractType.Name}'{idText}{targetText}");
            }
            return Provide(binding);
        }

        private Binding Find(Type contractType, object id)
        {
            // The first matching binding wins, unlike Zenject, which throws when several bindings
            // match a request for a single value.
            return _bindings.FirstOrDefault(b => b.Contracts.Contains(contractType) && Equals(b.Id, id));
        }

        private object ResolveParameter(ParameterInfo parameter, Type target)
        {
            return ResolveFor(parameter.ParameterType, parameter.GetCustomAttribute<InjectAttribute>()?.Id, target);
        }

        private object Provide(Binding binding)
        {
            if (binding.HasInstance)
            {
                if (!binding.InstanceInjected && !(binding.Instance is UnityEngine.Object) && !(binding.Instance is DiContainer))
                {
                    binding.InstanceInjected = true;
                    Inject(binding.Instance);
                }
                return binding.Instance;
            }
            if (binding.FromHierarchy)
            {
                var found = UnityEngine.Object.FindObjectOfType(binding.Concrete, true);
                if (found is null)
                {
                    throw new ZenjectException($"Unable to find a component of type '{binding.Concrete.Name}' in the scene hierarchy");
                }
                binding.Instance = found;
                binding.HasInstance = true;
                return found;
            }
            if (binding.Single)
            {
                if (!_singletons.TryGetValue(binding.Concrete, out var single))
                {
                    single = Construct(binding.Concrete);
                }
                return single;
            }
            return Construct(binding.Concrete);
        }

        private object Construct(Type concrete)
        {
            if (concrete.IsAbstract || concrete.IsInterface)
            {
                throw new ZenjectException($"Cannot instantiate abstract type '{concrete.Name}': bind it To<> a concrete type");
            }
            if (!_constructing.Add(concrete))
            {
                throw new ZenjectException($"Circular constructor dependency on '{concrete.Name}'");
            }
            object instance;
            try
            {
                var constructors = concrete.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                var constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute), false))
                    ?? constructors.Where(c => c.IsPublic).OrderByDescending(c => c.GetParameters().Length).FirstOrDefault()
                    ?? constructors.OrderByDescending(c => c.GetParameters().Length).First();
                var args = constructor.GetParameters().Select(p => ResolveParameter(p, concrete)).ToArray();
                instance = constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            finally
            {
                _constructing.Remove(concrete);
            }
            if (_bindings.Any(b => b.Single && !b.HasInstance && !b.FromHierarchy && b.Concrete == concrete) && !_singletons.ContainsKey(concrete))
            {
                _singletons[concrete] = instance;
            }
            Inject(instance);
            return instance;
        }

        internal sealed class Binding
        {
            public List<Type> Contracts;
            public Type Concrete;
            public object Id;
            public object Instance;
            public bool HasInstance;
            public bool InstanceInjected;
            public bool FromHierarchy;
            public bool Single;
        }
    }

    public class BindBuilder
    {
        private readonly DiContainer.Binding _binding;

        internal BindBuilder(DiContainer.Binding binding)
        {
            _binding = binding;
        }

        public BindBuilder WithId(object identifier)
        {
            _binding.Id = identifier;
            return this;
        }

        public BindBuilder To<TConcrete>()
        {
            return To(typeof(TConcrete));
        }

        public BindBuilder To(Type concreteType)
        {
            _binding.Concrete = concreteType;
            return this;
        }

        public BindBuilder FromInstance(object instance)
        {
            _binding.Instance = instance;
            _binding.HasInstance = true;
            if (instance != null)
            {
                _binding.Concrete = instance.GetType();
            }
            return this;
        }

        public BindBuilder FromComponentInHierarchy()
        {
            _binding.FromHierarchy = true;
            return this;
        }

        public BindBuilder AsSingle()
        {
            _binding.Single = true;
            return this;
        }
    }
}
