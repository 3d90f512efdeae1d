/*
 * Save component of per-achievement entries, empty initially and matched to config by id.
 */
namespace Fenradex.Achievements.Domain
{
	using System.Collections.Generic;
	using GalraLio.Shared.Saves.Data.Components;

	[SaveComponent("Achievements")]
	public sealed class AchievementsSaveData : IComponentSave
	{
		public List<AchievementItemSaveData> Items { get; set; }
	}
}
