/*
 * Options carrying the balloon offer a bonus window displays.
 */
using LanvoVel.Shared.Ui;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses.Views.Ui
{
    public class BonusWindowOptions : IWindowOptions
    {
        public BalloonOffer Offer { get; set; }
    }
}
