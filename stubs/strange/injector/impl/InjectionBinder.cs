// Working replacement for StrangeIoC: the injection binder (bindings by type and name, lazy singletons, values,
// lookups that fall back to the cross-context binder shared by all contexts).
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
    public class InjectionBinder : IInjectionBinder
    {
        /// <summary>One lock for every binder: singleton creation and registry changes (re-entrant for nested resolution).</summary>
        internal static readonly object Sync = new object();
        private static readonly object NoName = new object();

        private readonly Dictionary<Type, Dictionary<object, InjectionBinding>> bindings = new Dictionary<Type, Dictionary<object, InjectionBinding>>();

        public InjectionBinder()
        {
            injector = new Injector(this);
        }

        public IInjector injector { get; set; }

        /// <summary>Binder that holds the CrossContext() bindings; shared by all contexts (null for a lone binder).</summary>
        public IInjectionBinder CrossContextBinder { get; set; }

        public IInjectionBinding Bind<T>() { return Bind(typeof(T)); }

        public IInjectionBinding Bind(Type key)
        {
            InjectionBinding binding = new InjectionBinding(this);
            binding.Bind(key);
            return binding;
        }

        public IInjectionBinding GetBinding<T>() { return GetBinding(typeof(T), null); }
        public IInjectionBinding GetBinding<T>(object name) { return GetBinding(typeof(T), name); }
        public IInjectionBinding GetBinding(Type key) { return GetBinding(key, null); }

        public IInjectionBinding GetBinding(Type key, object name)
        {
            lock (Sync)
            {
                InjectionBinding local = Find(key, name);
                if (local != null) return local;
                InjectionBinder cross = CrossContextBinder as InjectionBinder;
                return cross != null && cross != this ? cross.Find(key, name) : null;
            }
        }

        public void Unbind<T>() { Unbind(typeof(T), null); }
        public void Unbind<T>(object name) { Unbind(typeof(T), name); }
        public void Unbind(Type key) { Unbind(key, null); }

        public void Unbind(Type key, object name)
        {
            lock (Sync)
            {
                InjectionBinding binding = Find(key, name);
                if (binding != null) binding.Unregister();
            }
        }

        public T GetInstance<T>() { return (T)GetInstance(typeof(T), null); }
        public T GetInstance<T>(object name) { return (T)GetInstance(typeof(T), name); }
        public object GetInstance(Type key) { return GetInstance(key, null); }

        public object GetInstance(Type key, object name)
        {
            IInjectionBinding binding = GetBinding(key, name);
            if (binding == null)
                throw new InjectionException("No binding for " + key.FullName + (name != null ? " named '" + name + "'" : "") + " in the injection binder.");
            return GetInstance((InjectionBinding)binding);
        }

        /// <summary>Resolves a binding: its value, its (lazily made) singleton, or a new injected instance.</summary>
        internal object GetInstance(InjectionBinding binding)
        {
            if (binding.hasValue) return binding.value;
            Injector inj = (Injector)injector;
            if (!binding.isSingleton)
                return inj.InjectWith(inj.Instantiate(binding.TypeToCreate, binding), null);

            lock (Sync)
            {
                if (binding.singletonMade || binding.TryReuseDisplacedSingleton()) return binding.singleton;
                object instance = inj.Instantiate(binding.TypeToCreate, binding);
                // Registered before injection, so circular singleton references resolve to this instance.
                binding.singleton = instance;
                binding.singletonMade = true;
                try
                {
                    inj.InjectWith(instance, null);
                }
                catch
                {
                    binding.singleton = null;
                    binding.singletonMade = false;
                    throw;
                }
                return instance;
            }
        }

        internal InjectionBinding Find(Type key, object name)
        {
            Dictionary<object, InjectionBinding> byName;
            InjectionBinding binding;
            if (bindings.TryGetValue(key, out byName) && byName.TryGetValue(name ?? NoName, out binding)) return binding;
            return null;
        }

        /// <summary>Registers the binding under key/name; returns the binding it replaced (if any).</summary>
        internal InjectionBinding Put(Type key, object name, InjectionBinding binding)
        {
            Dictionary<object, InjectionBinding> byName;
            if (!bindings.TryGetValue(key, out byName)) bindings[key] = byName = new Dictionary<object, InjectionBinding>();
            InjectionBinding old;
            byName.TryGetValue(name ?? NoName, out old);
            byName[name ?? NoName] = binding;
            return old;
        }

        /// <summary>Removes the binding from key/name (if it is the one there), putting back the one it had replaced.</summary>
        internal void Remove(Type key, object name, InjectionBinding binding, InjectionBinding restore)
        {
            Dictionary<object, InjectionBinding> byName;
            InjectionBinding current;
            if (!bindings.TryGetValue(key, out byName) || !byName.TryGetValue(name ?? NoName, out current) || current != binding) return;
            if (restore != null) byName[name ?? NoName] = restore;
            else byName.Remove(name ?? NoName);
        }
    }
}
