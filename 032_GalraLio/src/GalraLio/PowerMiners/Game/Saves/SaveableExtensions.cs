/*
 * Uses reflection to find the closed ISaveable<T> interface on the saveable's runtime type and to
 * call Serialize or Deserialize through it. GetComponentType returns null for a saveable without
 * that interface, while the serialize and deserialize helpers throw InvalidOperationException
 * instead. Exceptions thrown inside a component reach callers as themselves, not wrapped in
 * TargetInvocationException.
 */
using System;
using System.Linq;
using System.Reflection;
using GalraLio.Shared.Saves.Data.Components;

namespace GalraLio.PowerMiners.Game.Saves
{
    /// <summary>
    /// Reaches the typed ISaveable&lt;T&gt; members of a saveable known only as ISaveable.
    /// </summary>
    public static class SaveableExtensions
    {
        public static Type GetComponentType(this ISaveable saveable)
        {
            Type typed = GetTypedInterface(saveable);
            // Index 0 is T, the only generic argument of ISaveable<T>.
            return typed?.GetGenericArguments()[0];
        }

        public static IComponentSave SerializeComponent(this ISaveable saveable)
        {
            Type typed = RequireTypedInterface(saveable);
            return (IComponentSave) Invoke(typed, "Serialize", saveable);
        }

        public static bool DeserializeComponent(this ISaveable saveable, IComponentSave component, DateTime lastSaveTime)
        {
            Type typed = RequireTypedInterface(saveable);
            return (bool) Invoke(typed, "Deserialize", saveable, component, lastSaveTime);
        }

        private static object Invoke(Type typed, string method, object target, params object[] args)
        {
            try
            {
                return typed.GetMethod(method).Invoke(target, args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                // Rethrows what the component itself threw, with its own stack trace.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private static Type RequireTypedInterface(ISaveable saveable)
        {
            return GetTypedInterface(saveable)
                   ?? throw new InvalidOperationException($"{saveable.GetType().Name} does not implement ISaveable<T>.");
        }

        private static Type GetTypedInterface(ISaveable saveable)
        {
            // FirstOrDefault takes one matching interface, so a class implementing ISaveable<T>
            // for two component types is reached through only one of them.
            return saveable.GetType().GetInterfaces()
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ISaveable<>));
        }
    }
}
