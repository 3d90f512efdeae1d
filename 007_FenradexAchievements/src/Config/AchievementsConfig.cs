/*
 * Root config; the achievements key is read as a multi-config array of items.
 */
namespace Fenradex.Achievements.Config
{
	using GalraLio.Data.RemoteConfiguration;

	public sealed class AchievementsConfig
	{
		[ConfigJsonProperty(Key = "achievements", IsMultiConfig = true)]
		public AchievementItemConfig[] Achievements { get; private set; }
	}
}
