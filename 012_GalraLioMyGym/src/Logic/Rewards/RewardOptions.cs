/*
 * Settings for handing out one reward: where particles, the explosion and the popup appear, and
 * how large the popup is.
 */
namespace GalraLio.MyGym.Logic.Rewards
{
    public class RewardOptions
    {
        public Reward Reward { get; set; }

        /// <summary>
        /// Initialisers run when the options are created, so the defaults use the mouse position at
        /// that moment, not at display time.
        /// </summary>
        public OptionalPosition Particles { get; set; } = OptionalPosition.MouseScreenPosition;
        public OptionalPosition Explosion { get; set; } = OptionalPosition.MouseWorldPosition;
        public OptionalPosition PopUp { get; set; } = OptionalPosition.MouseScreenPosition;
        public float PopUpScale { get; set; } = 1F;
            
        internal string DelayId { get; set; }
    }
}
