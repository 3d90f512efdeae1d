// Working replacement for StrangeIoC: the injector (creates instances, fills [Inject] properties/fields through the
// class hierarchy, then runs [PostConstruct] methods base class first).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
    public class Injector : IInjector
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly ConcurrentDictionary<Type, TypePlan> Plans = new ConcurrentDictionary<Type, TypePlan>();

        public Injector(IInjectionBinder binder) { this.binder = binder; }

        public IInjectionBinder binder { get; set; }

        public object Inject(object target) { return InjectWith(target, null); }

        /// <summary>The object already exists, so only members are injected whatever the flag says.</summary>
        public object Inject(object target, bool attemptConstructorInjection) { return InjectWith(target, null); }

        /// <summary>Injects target; <paramref name="extra"/> (by exact type, unnamed) wins over the binder (signal arguments for commands).</summary>
        internal object InjectWith(object target, IDictionary<Type, object> extra)
        {
            if (target == null) throw new InjectionException("Cannot inject into null.");
            TypePlan plan = Plans.GetOrAdd(target.GetType(), BuildPlan);
            foreach (InjectPoint point in plan.Points)
            {
                object value;
                if (point.Name != null || extra == null || !extra.TryGetValue(point.Type, out value))
                    value = Resolve(point, target);
                point.Set(target, value);
            }
            foreach (MethodInfo method in plan.PostConstructs)
            {
                try
                {
                    method.Invoke(target, null);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
                }
            }
            return target;
        }

        /// <summary>Creates an instance: parameterless constructor, else the shortest public one with bound parameters.</summary>
        internal object Instantiate(Type type, IInjectionBinding binding)
        {
            if (type == null || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
                throw new InjectionException("Cannot instantiate " + (type == null ? "null type" : type.FullName) + " for " + binding +
                                             ": bind it To(a concrete class) or ToValue(...).");
            try
            {
                if (type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(type);
                // StrangeIoC prefers a constructor tagged [Construct] over the shortest one, but
                // this stub never looks for that tag, so only the parameter count decides.
                ConstructorInfo ctor = type.GetConstructors().OrderBy(c => c.GetParameters().Length).FirstOrDefault();
                if (ctor == null) return Activator.CreateInstance(type, true);
                object[] args = ctor.GetParameters().Select(p => binder.GetInstance(p.ParameterType)).ToArray();
                return ctor.Invoke(args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
                throw;
            }
        }

        private object Resolve(InjectPoint point, object target)
        {
            IInjectionBinding binding = binder.GetBinding(point.Type, point.Name);
            // The game's StrangeIoC fork fills a LazyInject<T> member with a fresh, injected holder
            // without a binding (LanvoVel.FrameClient.StrangeIoC.scripts.strange.LazyInject<T>).
            if (binding == null && point.Type.IsGenericType && point.Type.Name == "LazyInject`1")
                return Inject(Activator.CreateInstance(point.Type), false);
            if (binding == null)
                throw new InjectionException("Injection failed: no binding for " + point.Type.FullName +
                                             (point.Name != null ? " named '" + point.Name + "'" : "") + ", required by [Inject] member " +
                                             point.Member.DeclaringType.FullName + "." + point.Member.Name + " of target " + target.GetType().FullName + ".");
            InjectionBinder impl = binding is InjectionBinding && binder is InjectionBinder ? (InjectionBinder)binder : null;
            return impl != null ? impl.GetInstance((InjectionBinding)binding) : binder.GetInstance(point.Type, point.Name);
        }

        private static TypePlan BuildPlan(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);

            TypePlan plan = new TypePlan();
            HashSet<MethodInfo> seenSetters = new HashSet<MethodInfo>();
            HashSet<MethodInfo> seenMethods = new HashSet<MethodInfo>();
            foreach (Type t in chain)
            {
                foreach (PropertyInfo p in t.GetProperties(Declared))
                {
                    Inject attr = (Inject)Attribute.GetCustomAttribute(p, typeof(Inject), true);
                    MethodInfo setter = p.GetSetMethod(true);
                    if (attr == null || setter == null || p.GetIndexParameters().Length > 0) continue;
                    if (!seenSetters.Add(setter.GetBaseDefinition())) continue;
                    plan.Points.Add(new InjectPoint(p, p.PropertyType, attr.name));
                }
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    Inject attr = (Inject)Attribute.GetCustomAttribute(f, typeof(Inject), true);
                    if (attr != null && !f.IsInitOnly) plan.Points.Add(new InjectPoint(f, f.FieldType, attr.name));
                }
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    // StrangeIoC runs [PostConstruct] methods in order of the priority given to
                    // the attribute, but this stub ignores any priority and runs them base class
                    // first, in declaration order.
                    if (m.GetParameters().Length != 0 || !Attribute.IsDefined(m, typeof(PostConstruct), true)) continue;
                    if (seenMethods.Add(m.GetBaseDefinition())) plan.PostConstructs.Add(m);
                }
            }
            return plan;
        }

        private sealed class TypePlan
        {
            public readonly List<InjectPoint> Points = new List<InjectPoint>();
            public readonly List<MethodInfo> PostConstructs = new List<MethodInfo>();
        }

        private sealed class InjectPoint
        {
            public readonly MemberInfo Member;
            public readonly Type Type;
            public readonly object Name;

            public InjectPoint(MemberInfo member, Type type, object name)
            {
                Member = member;
                Type = type;
                Name = name;
            }

            public void Set(object target, object value)
            {
                try
                {
                    PropertyInfo p = Member as PropertyInfo;
                    if (p != null) p.GetSetMethod(true).Invoke(target, new[] { value });
                    else ((FieldInfo)Member).SetValue(target, value);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
                }
            }
        }
    }
}
