/*
 * Maps the remote configuration key "daily_login" onto the general daily login settings object.
 */
using GalraLio.Data.RemoteConfiguration;

namespace Fenradex.DailyLogin.Configs
{
    public sealed class DailyLoginConfig
    {
        [ConfigJsonProperty(Key = "daily_login")]
        public DailyLogicGeneralConfig General { get; private set; }
    }
}
