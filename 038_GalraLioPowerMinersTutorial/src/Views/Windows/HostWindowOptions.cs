/*
 * Settings for HostWindow; defaults give null text, no background and a plain host from the left.
 */
using LanvoVel.Shared.Ui;

namespace GalraLio.PowerMiners.Tutorial.Views.Windows
{
    public class HostWindowOptions : IWindowOptions
    {
        public string Text { get; set; }
        public bool ShowBackground { get; set; }
        public bool GoldHost { get; set; }
        public bool ShowFromRight { get; set; }
    }
}
