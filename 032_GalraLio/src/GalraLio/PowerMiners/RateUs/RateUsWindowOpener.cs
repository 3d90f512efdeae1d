/*
 * Opener for RateUsWindow; all behaviour comes from the generic WindowOpener base.
 */
using GalraLio.Shared.Ui.Components;

namespace GalraLio.PowerMiners.RateUs
{
    public class RateUsWindowOpener : WindowOpener<RateUsWindow>
    {
    }
}
