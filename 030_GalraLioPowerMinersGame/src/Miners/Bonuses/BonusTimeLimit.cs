using System;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    /// <summary>
    /// The period a continuous bonus lasts from its activation; without a duration it is permanent.
    /// </summary>
    public class BonusTimeLimit
    {
        private readonly DurationConfig duration;

        private double? activeDuration;

        public DateTime? ActivationTime { get; private set; }

        public bool IsPermanent => duration == null;

        /// <summary>
        /// Zero for a permanent bonus; once activated with a computed duration, that duration.
        /// </summary>
        public double DurationSeconds => IsPermanent ? 0d : activeDuration ?? duration.DurationSeconds;

        public bool IsActive => ActivationTime.HasValue && (IsPermanent || DateTime.UtcNow < EndTime);

        public DateTime EndTime => IsPermanent || !ActivationTime.HasValue
            ? DateTime.MaxValue
            : ActivationTime.Value.AddSeconds(DurationSeconds);

        public TimeSpan ActiveTimeLeft => IsActive && !IsPermanent ? EndTime - DateTime.UtcNow : TimeSpan.Zero;

        public BonusTimeLimit(DurationConfig duration)
        {
            this.duration = duration;
        }

        public void Activate() => Activate(DateTime.UtcNow);

        public void Activate(DateTime time) => ActivationTime = time;

        /// <summary>
        /// Activates with the duration as modified at that time (BonusDuration).
        /// </summary>
        public void Activate(DateTime time, double durationSeconds)
        {
            activeDuration = durationSeconds;
            Activate(time);
        }
    }
}
