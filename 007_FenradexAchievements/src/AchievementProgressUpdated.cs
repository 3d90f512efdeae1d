/*
 * Signal dispatched each time an achievement's active task reports new progress.
 */
namespace Fenradex.Achievements
{
	using strange.extensions.signal.impl;

	public sealed class AchievementProgressUpdated : Signal<AchievementEventData>
	{
	}
}
