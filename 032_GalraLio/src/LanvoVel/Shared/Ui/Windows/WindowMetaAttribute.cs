/*
 * Class attribute that tags a window type with a string id, stored unchanged in the readonly Id
 * field.
 */
using System;

namespace LanvoVel.Shared.Ui.Windows {
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class WindowMetaAttribute : Attribute {

        public readonly string Id;


        public WindowMetaAttribute(string id)
        {
            Id = id;
        }

    }
}
