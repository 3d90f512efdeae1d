/*
 * Trigger that activates when the merged maximum level of the mine with id 1 equals MinerLevel, or
 * reaches or passes it when AllowBiggerLevels is set. It checks on demand and on every
 * NewMinerUnlocked signal, listening from Subscribe until Unsubscribe.
 */
using Newtonsoft.Json;
using GalraLio.MyGym.Logic.Common.Triggers;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Views;

namespace GalraLio.PowerMiners.Mines.Logic.Triggers
{
  public class LevelTrigger : Trigger
  {
    [Inject] public NewMinerUnlocked LevelUpSignal                   { get; set; }
    [Inject] public IMinesManager    MinesManager                    { get; set; }
    [JsonProperty("minerLevel")]        public int  MinerLevel        { get; private set; }
    [JsonProperty("allow_bigger_levels")] public bool AllowBiggerLevels { get; private set; }

    public override void Check() => TryActivate();

    protected override void Subscribe() => LevelUpSignal.AddListener(OnLevelUp);

    private void OnLevelUp(Miner miner) => TryActivate();

    private void TryActivate()
    {
      var mergedMaximum = MinesManager.GetMineById(1).MergedMaximum;
      // Example: MinerLevel 5 with a merged maximum of 7 activates only when AllowBiggerLevels is
      // true.
      var levelOk       = mergedMaximum == MinerLevel || (AllowBiggerLevels && mergedMaximum >= MinerLevel);
      if (levelOk) Activate();
    }

    protected override void Unsubscribe() => LevelUpSignal.RemoveListener(OnLevelUp);
  }
}
