/*
 * Social achievement settings: the network type whose login completes the task.
 */
using Fenradex.ProgressTasks.Domain;
using Fenradex.Socials;

namespace GalraLio.PowerMiners.Achievements.Socials
{
    public sealed class AchievementConnectToSocialNetworkTaskData : ProgressTaskData<AchievementConnectToSocialNetworkTask>
    {
        public SocialNetworkType SocialNetworkType { get; set; }
    }
}
