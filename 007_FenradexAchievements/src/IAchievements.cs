/*
 * Public access to the live achievement list and its startup initialization.
 */
namespace Fenradex.Achievements
{
	using System.Collections.Generic;

	public interface IAchievements
	{
		IList<AchievementItem> Items { get; }

		void Init();
	}
}
