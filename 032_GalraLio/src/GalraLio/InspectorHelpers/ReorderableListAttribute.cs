using System;

namespace GalraLio.InspectorHelpers
{
    /// <summary>
    /// Shows a list field as a reorderable list in the Unity inspector; it changes nothing at run
    /// time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class ReorderableListAttribute : Attribute
    {
    }
}
