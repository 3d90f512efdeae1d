using System;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    /// <summary>
    /// The period a continuous bonus lasts from its activation; without a duration it is permanent.
    /// </summary>
    public class BonusTimeLimit
    {
        private readonly DurationConfig duration;

        public DateTime? ActivationTime { get; private set; }

        public bool IsPermanent => duration == null;

        /// <summary>
        /// Zero for a permanent bonus.
        /// </summary>
        public double DurationSeconds => duration?.DurationSeconds ?? 0d;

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
    }
}
