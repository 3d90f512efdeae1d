// Plain stand-in for UnityWeld's [Binding] attribute: marks view models, properties and methods
// that Unity views bind to. It carries no behaviour.
using System;

namespace UnityWeld.Binding
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Property |
                    AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Event,
        AllowMultiple = false, Inherited = true)]
    public class BindingAttribute : Attribute
    {
    }
}
