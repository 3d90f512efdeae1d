/*
 * Time-based trigger that fires when the current UTC time reaches its expiration, the earlier of a
 * Minutes countdown and a fixed Deadline. The countdown starts at the trigger's first
 * subscription. Subscribe stamps the activation time and schedules Check for the expiration.
 * ImportProgressFrom copies the activation time, so a replacing trigger keeps the running
 * countdown.
 */
using System;
using Newtonsoft.Json;
using strange.extensions.injector.api;
using GalraLio.Shared.Core;

namespace GalraLio.MyGym.Logic.Common.Triggers
{
  [JsonObject(MemberSerialization.OptIn)]
  public class TimeTrigger : Trigger<TimeTrigger>
  {
    [Inject] public      IScheduler Scheduler      { get; set; }
    [JsonProperty("minutes")]      public int      Minutes      { get; private set; }
    [JsonProperty("date")]         public DateTime Deadline     { get; private set; }
    [JsonProperty("active_since")] public DateTime ActivationTime { get; private set; }

    /// <summary>
    /// Time after which trigger activates.
    /// </summary>
    public DateTime ExpirationTime
    {
      get
      {
        var countdownExpiration = ActivationTime == default ? DateTime.MaxValue : ActivationTime + TimeSpan.FromMinutes(Minutes);

        if (Deadline == default) return countdownExpiration;
        if (Minutes == 0) return Deadline;
        // Example: activated at 10:00 with Minutes 30 gives 10:30, and a Deadline of 10:15 wins as
        // the earlier time. With no activation time the countdown part is DateTime.MaxValue.
        return countdownExpiration > Deadline ? Deadline : countdownExpiration;
      }
    }

    public override void Check()
    {
      if (DateTime.UtcNow >= ExpirationTime) Activate();
    }

    protected override void Subscribe()
    {
      if (ActivationTime == default) ActivationTime = DateTime.UtcNow;

      Scheduler.ScheduleTo(ExpirationTime.ToUniversalTime(), Check);
    }

    protected override void Unsubscribe() { }

    protected override void ImportProgressFrom(TimeTrigger trigger) => ActivationTime = trigger.ActivationTime;
  }
}
