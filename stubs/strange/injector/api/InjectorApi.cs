// Working replacement for StrangeIoC: injector API (attributes, binder/binding/injector interfaces, exception).
using System;

// The game uses [Inject], [PostConstruct] and [Implements] without importing a namespace: they stand in the global namespace.
    /// <summary>Marks a property or field to be filled by the injector; the optional name picks a named binding.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Constructor, Inherited = true)]
    public class Inject : Attribute
    {
        public Inject() { }
        public Inject(object name) { this.name = name; }
        public object name { get; set; }
    }

    /// <summary>Method run after all [Inject] members of the object have been set (base class first).</summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public class PostConstruct : Attribute
    {
    }

    /// <summary>Implicit binding: the class is bound (as a singleton) to itself or to the given interface.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class Implements : Attribute
    {
        public Implements() { }
        public Implements(strange.extensions.injector.api.InjectionBindingScope scope) { Scope = scope; }
        public Implements(Type defaultInterface, strange.extensions.injector.api.InjectionBindingScope scope = strange.extensions.injector.api.InjectionBindingScope.SINGLE_CONTEXT)
        {
            DefaultInterface = defaultInterface;
            Scope = scope;
        }
        public Implements(Type defaultInterface, strange.extensions.injector.api.InjectionBindingScope scope, object name) : this(defaultInterface, scope) { Name = name; }

        public Type DefaultInterface { get; set; }
        public strange.extensions.injector.api.InjectionBindingScope Scope { get; set; }
        public object Name { get; set; }
    }



namespace strange.extensions.injector.api
{
    public enum InjectionBindingScope
    {
        SINGLE_CONTEXT,
        CROSS_CONTEXT
    }

    /// <summary>Implicit binding on an interface: bound to the given class unless an [Implements] class claims it.</summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class, Inherited = false)]
    public class ImplementedBy : Attribute
    {
        public ImplementedBy(Type defaultType, InjectionBindingScope scope = InjectionBindingScope.SINGLE_CONTEXT)
        {
            DefaultType = defaultType;
            Scope = scope;
        }

        public Type DefaultType { get; set; }
        public InjectionBindingScope Scope { get; set; }
    }

    public class InjectionException : Exception
    {
        public InjectionException(string message) : base(message) { }
        public InjectionException(string message, Exception inner) : base(message, inner) { }
    }

    public interface IInjector
    {
        IInjectionBinder binder { get; set; }
        object Inject(object target);
        object Inject(object target, bool attemptConstructorInjection);
    }

    public interface IInjectionBinding
    {
        Type[] key { get; }
        object name { get; }
        object value { get; }
        Type concreteType { get; }
        bool isSingleton { get; }
        bool isCrossContext { get; }

        IInjectionBinding Bind<T>();
        IInjectionBinding Bind(Type key);
        IInjectionBinding To<T>();
        IInjectionBinding To(Type type);
        IInjectionBinding ToSingleton();
        IInjectionBinding ToValue(object value);
        IInjectionBinding ToName(object name);
        IInjectionBinding CrossContext();
    }

    public interface IInjectionBinder
    {
        IInjector injector { get; set; }
        IInjectionBinder CrossContextBinder { get; set; }

        IInjectionBinding Bind<T>();
        IInjectionBinding Bind(Type key);
        IInjectionBinding GetBinding<T>();
        IInjectionBinding GetBinding<T>(object name);
        IInjectionBinding GetBinding(Type key);
        IInjectionBinding GetBinding(Type key, object name);
        void Unbind<T>();
        void Unbind<T>(object name);
        void Unbind(Type key);
        void Unbind(Type key, object name);
        T GetInstance<T>();
        T GetInstance<T>(object name);
        object GetInstance(Type key);
        object GetInstance(Type key, object name);
    }
}
