/*
 * Holds the daily login settings loaded from remote configuration, with the general section bound
 * to the "daily_login" key.
 */
using GalraLio.Data.RemoteConfiguration;

namespace GalraLio.PowerMiners.DailyLogin.Configs {

    public sealed class DailyLoginConfig {

        [ConfigJsonProperty(Key = "daily_login")]
        public DailyLogicGeneralConfig General { get; private set; }
    }

    public sealed class DailyLogicGeneralConfig {

        public int MinerLevel { get; set; }
        
        public int ItemsCountPerLine { get; set; }

        public int ItemsCount { get; set; }
    }
}
