// Working replacement for StrangeIoC: the implicit binder. ScanForAnnotatedClasses finds, in the loaded assemblies,
// classes marked [Implements] and interfaces marked [ImplementedBy] in the given namespaces (prefix match, "" = all)
// and binds them as singletons ([Implements] wins over [ImplementedBy] for the same interface).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.extensions.implicitBind.api;
using strange.extensions.injector.api;

namespace strange.extensions.implicitBind.api
{
    public interface IImplicitBinder
    {
        void ScanForAnnotatedClasses(params string[] usingNamespaces);
    }
}

namespace strange.extensions.implicitBind.impl
{
    public class ImplicitBinder : IImplicitBinder
    {
        public ImplicitBinder(IInjectionBinder injectionBinder)
        {
            this.injectionBinder = injectionBinder;
        }

        public IInjectionBinder injectionBinder { get; set; }

        public void ScanForAnnotatedClasses(params string[] usingNamespaces)
        {
            string[] prefixes = usingNamespaces == null || usingNamespaces.Length == 0 ? new[] { "" } : usingNamespaces;
            List<Type> types = new List<Type>();
            string self = typeof(Implements).Assembly.GetName().Name;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic) continue;
                if (assembly != typeof(Implements).Assembly && !assembly.GetReferencedAssemblies().Any(a => a.Name == self)) continue;
                Type[] found;
                try
                {
                    found = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    found = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type t in found)
                {
                    string ns = t.Namespace ?? "";
                    if (!t.ContainsGenericParameters && prefixes.Any(p => ns.StartsWith(p ?? "", StringComparison.Ordinal))) types.Add(t);
                }
            }

            // Interfaces' defaults first, so an [Implements] class for the same interface replaces them.
            foreach (Type t in types)
            {
                ImplementedBy by = (ImplementedBy)Attribute.GetCustomAttribute(t, typeof(ImplementedBy), false);
                if (by == null || by.DefaultType == null) continue;
                Bind(t, by.DefaultType, null, by.Scope);
            }
            foreach (Type t in types)
            {
                if (t.IsAbstract || t.IsInterface) continue;
                // Several [Implements] with the same name and scope make one binding (one instance) under all their keys.
                foreach (var group in Attribute.GetCustomAttributes(t, typeof(Implements), false).Cast<Implements>().GroupBy(i => new { i.Name, i.Scope }))
                    Bind(group.Select(i => i.DefaultInterface ?? t).Distinct().ToArray(), t, group.Key.Name, group.Key.Scope);
            }
        }

        private void Bind(Type key, Type concrete, object name, InjectionBindingScope scope)
        {
            Bind(new[] { key }, concrete, name, scope);
        }

        private void Bind(Type[] keys, Type concrete, object name, InjectionBindingScope scope)
        {
            IInjectionBinding binding = injectionBinder.Bind(keys[0]);
            for (int i = 1; i < keys.Length; i++) binding.Bind(keys[i]);
            binding.To(concrete).ToSingleton();
            if (name != null) binding.ToName(name);
            if (scope == InjectionBindingScope.CROSS_CONTEXT) binding.CrossContext();
        }
    }
}
