/*
 * Signal requesting a claim; Achievements.OnAchievementClaiming listens and performs it.
 */
namespace Fenradex.Achievements
{
	using strange.extensions.signal.impl;

	public sealed class AchievementClaiming : Signal<AchievementEventData>
	{
	}
}
