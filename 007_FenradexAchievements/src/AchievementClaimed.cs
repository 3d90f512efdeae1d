/*
 * Signal that carries the claimed achievement's id, level and gem reward.
 */
namespace Fenradex.Achievements
{
	using strange.extensions.signal.impl;

	public sealed class AchievementClaimed : Signal<AchievementClaimedEventData>
	{
	}
}
