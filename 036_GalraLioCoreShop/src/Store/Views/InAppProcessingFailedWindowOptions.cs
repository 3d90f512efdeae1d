/*
 * Carries the failure text that the failed-purchase window copies in Prepare.
 */
using LanvoVel.Shared.Ui;

namespace GalraLio.Core.Shop.Store.Views
{
    public sealed class InAppProcessingFailedWindowOptions : IWindowOptions
    {
        internal string Message { get;  set; }
    }
}
