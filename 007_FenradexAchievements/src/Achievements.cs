/*
 * Holds the live achievement list, rebuilds it from config plus saved progress, and turns claim
 * requests into rewards and task hand-offs. Deserialize creates each item from config, restores
 * each task's claimed flag and progress, and subscribes only the first unclaimed task. That task's
 * progress and finish events are relayed as signals; a claiming signal pays out the finished task,
 * unsubscribes it and starts the next one with carried-over progress. Progress changes and claims
 * schedule a save, and Serialize writes every task's state back per item id.
 */
namespace Fenradex.Achievements
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Fenradex.Achievements.Config;
	using Fenradex.Achievements.Domain;
	using Fenradex.ProgressTasks;
	using Fenradex.ProgressTasks.Domain;
	using GalraLio.MyGym.Logic.Core.Saves;
	using GalraLio.Shared.Data;

	internal sealed class Achievements : SaveableComponent<AchievementsSaveData>, IAchievements
	{
		private readonly List<AchievementItem> items = new List<AchievementItem>();

		[Inject]
		public AchievementsConfig Config { private get; set; }

		[Inject]
		public AchievementClaimed AchievementClaimed { private get; set; }

		[Inject]
		public AchievementClaiming AchievementClaiming { private get; set; }

		[Inject]
		public AchievementProgressUpdated AchievementProgressUpdated { private get; set; }

		[Inject]
		public AchievementCompleted AchievementCompleted { private get; set; }

		public IList<AchievementItem> Items => items;

		[PostConstruct]
		public void PostConstruct()
		{
			AchievementClaiming.AddListener(OnAchievementClaiming);
		}

		public void Init()
		{
			Prepare();
		}

		private void OnAchievementClaiming(AchievementEventData eventData)
		{
			var        id          = eventData.Id;
			var        item        = items.FirstOrDefault(t => t.Id == id);
			List<AchievementTask> tasks = item?.Tasks;

			if (tasks == null)
				return;

			// Claims the first finished but unclaimed task; if there is none, the request is
			// ignored without dispatching or saving.
			var claimedTaskIndex = tasks.FindIndex(t => t.IsFinished && !t.Claimed);
			if (claimedTaskIndex < 0)
				return;

			var                        claimedTask = tasks[claimedTaskIndex];
			AchievementClaimedEventData claimedEventData = item.ToClaimedEventData();

			claimedTask.GiveToPlayer();
			claimedTask.UnSubscribe();

			if (claimedTaskIndex < tasks.Count - 1)
			{
				var nextTask = tasks[claimedTaskIndex + 1];
				// Surplus progress carries over, capped at the next target: 120 done with a next
				// target of 50 starts the next task at 50.
				nextTask.Progress = Math.Min(claimedTask.Progress, nextTask.TaskData.Progress);
				StartTask(item, nextTask);
			}

			AchievementClaimed?.Dispatch(claimedEventData);
			ScheduleSave(SaveType.Normal);
		}

		private void StartTask(AchievementItem achievement, Fenradex.ProgressTasks.ProgressTask task)
		{
			if (task == null)
				return;

			task.Subscribe();
			// Each lambda captures the item, so the signals carry that achievement's current id
			// and level.
			task.ProgressUpdated += progressTask => OnAchievementProgressUpdated(achievement);
			task.Finished        += progressTask => OnAchievementCompleted(achievement);
		}

		private void OnAchievementProgressUpdated(AchievementItem achievement)
		{
			AchievementProgressUpdated?.Dispatch(achievement.ToEventData());
			ScheduleSave(SaveType.Normal);
		}

		private void OnAchievementCompleted(AchievementItem achievement)
		{
			AchievementCompleted?.Dispatch(achievement.ToEventData());
		}

		protected override AchievementsSaveData PrepareInitialSave()
		{
			return new AchievementsSaveData {Items = new List<AchievementItemSaveData>()};
		}

		public override AchievementsSaveData Serialize()
		{
			return new AchievementsSaveData
			{
				Items = items.Select(t => new AchievementItemSaveData
				{
					Id    = t.Id,
					Tasks = t.Tasks.Select(n => n.ToSaveData()).ToArray()
				}).ToList()
			};
		}

		public override bool Deserialize(AchievementsSaveData save, DateTime lastSaveTime)
		{
			// Only the first unclaimed task of an item is subscribed, so only it is stopped.
			foreach (AchievementItem oldItem in items)
				oldItem.Tasks.FirstOrDefault(t => !t.Claimed)?.UnSubscribe();

			items.Clear();

			foreach (AchievementItemConfig itemConfig in Config.Achievements)
			{
				var item = new AchievementItem(itemConfig);
				items.Add(item);

				// Items missing from the save start fresh; save entries with no matching config
				// item are dropped.
				AchievementItemSaveData itemSaveData = save.Items.FirstOrDefault(t => t.Id == item.Id);

				for (var i = 0; i < item.Tasks.Count; i++)
				{
					// Lifted comparison: with no save data for the item the test is false, and the
					// task keeps its generated state.
					if (i < itemSaveData?.Tasks.Length)
					{
						AchievementTask        task          = item.Tasks[i];
						ProgressTaskSaveData taskSaveData = itemSaveData.Tasks[i];

						task.Claimed = taskSaveData.Claimed;
						// Claimed tasks load at their full target; open ones clamp saved progress
						// to it, so 80 saved on a 50 target loads as 50.
						task.Progress = taskSaveData.Claimed
							? task.TaskData.Progress
							: Math.Min(task.TaskData.Progress, taskSaveData.ProgressDone);
					}

					// Saved state is matched by position, so reordering an item's tasks in config
					// shifts which saved entry each task receives.
					item.Tasks[i].Id = $"{item.Id}.{i}";
					Binder.injector.Inject(item.Tasks[i], false);
				}

				// Fully claimed items get no subscription.
				AchievementTask firstTask = item.Tasks.FirstOrDefault(t => !t.Claimed);
				if (firstTask != null)
					StartTask(item, firstTask);
			}

			return true;
		}
	}
}
