// Working replacement for StrangeIoC: one injection binding (keys, name, concrete type, value, singleton, cross-context).
// A chain .Bind<A>().Bind<B>().To<C>() builds ONE binding registered under A and B, so both share the instance.
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
    public class InjectionBinding : IInjectionBinding
    {
        private readonly InjectionBinder binder;
        private readonly List<Type> keys = new List<Type>();
        // Bindings this one pushed aside under the same key and name (restored if this one is renamed).
        private readonly Dictionary<(InjectionBinder, Type), InjectionBinding> displaced = new Dictionary<(InjectionBinder, Type), InjectionBinding>();

        internal bool hasValue;
        internal object singleton;
        internal bool singletonMade;

        public InjectionBinding(InjectionBinder binder) { this.binder = binder; }

        public Type[] key { get { return keys.ToArray(); } }
        public object name { get; private set; }
        public object value { get; private set; }
        public Type concreteType { get; private set; }
        public bool isSingleton { get; private set; }
        public bool isCrossContext { get; private set; }

        /// <summary>The type that gets instantiated: To(...) if given, else the first key.</summary>
        internal Type TypeToCreate { get { return concreteType ?? (keys.Count > 0 ? keys[0] : null); } }

        public IInjectionBinding Bind<T>() { return Bind(typeof(T)); }

        public IInjectionBinding Bind(Type key)
        {
            lock (InjectionBinder.Sync)
            {
                if (!keys.Contains(key))
                {
                    keys.Add(key);
                    foreach (InjectionBinder registry in Registries()) Attach(registry, key);
                }
            }
            return this;
        }

        public IInjectionBinding To<T>() { return To(typeof(T)); }

        public IInjectionBinding To(Type type)
        {
            concreteType = type;
            return this;
        }

        public IInjectionBinding ToSingleton()
        {
            isSingleton = true;
            return this;
        }

        /// <summary>The value is handed out as is; it is not injected (inject it yourself with injector.Inject).</summary>
        public IInjectionBinding ToValue(object o)
        {
            value = o;
            hasValue = true;
            return this;
        }

        public IInjectionBinding ToName(object newName)
        {
            lock (InjectionBinder.Sync)
            {
                foreach (InjectionBinder registry in Registries())
                    foreach (Type k in keys) Detach(registry, k);
                name = newName;
                foreach (InjectionBinder registry in Registries())
                    foreach (Type k in keys) Attach(registry, k);
            }
            return this;
        }

        /// <summary>Makes the binding visible through the cross-context binder shared by every context.</summary>
        public IInjectionBinding CrossContext()
        {
            lock (InjectionBinder.Sync)
            {
                if (isCrossContext) return this;
                isCrossContext = true;
                InjectionBinder cross = binder.CrossContextBinder as InjectionBinder;
                if (cross != null && cross != binder)
                    foreach (Type k in keys) Attach(cross, k);
            }
            return this;
        }

        private IEnumerable<InjectionBinder> Registries()
        {
            yield return binder;
            InjectionBinder cross = binder.CrossContextBinder as InjectionBinder;
            if (isCrossContext && cross != null && cross != binder) yield return cross;
        }

        private void Attach(InjectionBinder registry, Type k)
        {
            InjectionBinding old = registry.Put(k, name, this);
            if (old != null && old != this) displaced[(registry, k)] = old;
        }

        private void Detach(InjectionBinder registry, Type k)
        {
            InjectionBinding old;
            displaced.TryGetValue((registry, k), out old);
            displaced.Remove((registry, k));
            registry.Remove(k, name, this, old);
        }

        /// <summary>
        /// A singleton rebound to the same class keeps the instance the earlier binding already made,
        /// so listeners added to it (e.g. by the command binder) are not lost.
        /// </summary>
        internal bool TryReuseDisplacedSingleton()
        {
            foreach (InjectionBinding old in displaced.Values)
            {
                if (old.isSingleton && old.singletonMade && !old.hasValue && old.TypeToCreate == TypeToCreate)
                {
                    singleton = old.singleton;
                    singletonMade = true;
                    return true;
                }
            }
            return false;
        }

        internal void Unregister()
        {
            lock (InjectionBinder.Sync)
            {
                foreach (InjectionBinder registry in Registries())
                    foreach (Type k in keys) registry.Remove(k, name, this, null);
                displaced.Clear();
            }
        }

        public override string ToString()
        {
            return "InjectionBinding[" + string.Join(",", keys.ConvertAll(t => t.Name)) + (name != null ? " name=" + name : "") +
                   " -> " + (hasValue ? "value " + value : TypeToCreate != null ? TypeToCreate.Name : "?") + (isSingleton ? " singleton" : "") + "]";
        }
    }
}
