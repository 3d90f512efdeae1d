using System;

namespace JetBrains.Annotations
{
    /// <summary>
    /// Marks a field or property whose value is set in the Unity editor, so the code never
    /// assigns it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    [MeansImplicitUse(ImplicitUseKindFlags.Assign)]
    public sealed class EditorAssignedAttribute : Attribute
    {
    }
}
