/*
 * Signal dispatched when an achievement's active task reports it finished.
 */
namespace Fenradex.Achievements
{
	using strange.extensions.signal.impl;

	public sealed class AchievementCompleted : Signal<AchievementEventData>
	{
	}
}
