using System;
using System.Collections.Generic;
using GalraLio.PowerMiners.Game.Flow;
using LanvoVel.Shared.Strange;

namespace GalraLio.Shared.Core
{
	/// <summary>
	/// Runs scheduled actions from a per-frame update using UTC time.
	/// </summary>
	public class Scheduler : IScheduler
	{
		[Inject] public ICoroutineProvider Coroutiner { get; set; }

		[Inject] public GameIsReloading GameIsReloading { get; set; }
		

		private readonly List<ScheduledAction> actions = new List<ScheduledAction>();

		[PostConstruct]
		public void Init()
		{
			Coroutiner.PerformOnUpdate(CheckRoutine);
			// Pending actions are dropped on reload without being run or cancelled.
			GameIsReloading.AddListener(() => actions.Clear());
		}
        
		private void CheckRoutine()
		{
			// Iterates backwards so removing items, even from an invoked action, keeps indices
			// valid.
			for (var i = actions.Count - 1; i >= 0; i--)
			{
				var scheduledAction = actions[i];

				if (scheduledAction.IsCanceled)
				{
					actions.Remove(scheduledAction);
					continue;
				}

				if (!scheduledAction.IsReady) continue;

				scheduledAction.Invoke();
				actions.Remove(scheduledAction);
			}
		}


		/// <summary>
		/// A zero or negative delay makes the action run on the next update.
		/// </summary>
		public ScheduledAction ScheduleIn(TimeSpan delay, Action action)
		{
			return ScheduleTo(DateTime.UtcNow + delay, action);
		}


		public ScheduledAction ScheduleTo(DateTime time, Action action)
		{
			var scheduledAction = new ScheduledAction(time, () => DateTime.UtcNow, action);
			actions.Add(scheduledAction);
			return scheduledAction;
		}
	}
}
