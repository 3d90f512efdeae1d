/*
 * Marker attribute for window classes; it carries no data.
 */
using System;

namespace LanvoVel.Shared.Ui.Windows {
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class WindowIgnorePauseAttribute : Attribute {

        public WindowIgnorePauseAttribute() { }
    }
}
