using GalraLio.Data.RemoteConfiguration;

namespace GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Config
{
    /// <summary>
    /// Double income settings from the remote config entry "double_income".
    /// </summary>
    public class DoubleIncomeConfig
    {
        [ConfigJsonProperty(Key = "double_income")]
        public DoubleIncomeGeneralConfig General { get; set; }
    }
}
