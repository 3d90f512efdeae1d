using System;

namespace GalraLio.Shared.Core
{
	/// <summary>
	/// An action due at a fixed time; the clock is injected so readiness and remaining time use one
	/// source.
	/// </summary>
	public class ScheduledAction
	{
		private readonly DateTime scheduledTime;
		private readonly Func<DateTime> currentTimeGetter;
		private readonly Action action;

		public bool IsReady => scheduledTime <= currentTimeGetter();

		public TimeSpan TimeLeft => scheduledTime - currentTimeGetter();
		/// <summary>
		/// Example: 10 s total with 4 s left gives 6 s passed; TimeLeft turns negative once
		/// overdue.
		/// </summary>
		public TimeSpan TimePassed => TotalDuration - TimeLeft;

		public DateTime StartTime { get; private set; }
		public TimeSpan TotalDuration => scheduledTime - StartTime;

		/// <summary>
		/// Moving StartTime changes TotalDuration and TimePassed but not when the action fires.
		/// </summary>
		public void SetStartTimeOffset(TimeSpan offset) { StartTime += offset; }

		public bool IsCanceled { get; private set; }

		public ScheduledAction(DateTime scheduledTime, Func<DateTime> currentTimeGetter, Action action)
		{
			this.scheduledTime = scheduledTime;
			this.currentTimeGetter = currentTimeGetter;
			this.action = action;
			StartTime = currentTimeGetter();
		}

		public void Invoke()
		{
			action();
		}

		/// <summary>
		/// Only marks the action; the scheduler removes it on its next check without running it.
		/// </summary>
		public void Cancel()
		{
			IsCanceled = true;
		}
	}
}
