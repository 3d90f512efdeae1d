/*
 * Decides when the starter pack offer starts and persists its state. PrepareStoreItems lazily
 * creates the single StarterPackStoreItem that the store sells. Deserialize, Serialize and Check
 * all dereference it, so it must exist before they run. Check runs on Start and after every miner
 * unlock, and activates the pack once any mine reaches the configured level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenradex.StarterPack.Config;
using GalraLio.Core.Shop.Store;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.Shared.Data;
using GalraLio.Shared.Saves.Data.Components;


namespace Fenradex.StarterPack.Logic
{
  internal class StarterPackProvider : SaveableComponent<StarterPackSaveData>, IStarterPackProvider, IStoreItemProvider
  {
    [Inject]
    public IInAppStore Store { get; set; }

    [Inject]
    public IMinesManager MinesManager { get; set; }

    [Inject]
    public StarterPackConfig Config { get; set; }

    [Inject]
    public NewMinerUnlocked NewMinerUnlocked { get; set; }

    public bool IsStarterPackAvailable => IsReady && StarterPack.IsActive;
    public StarterPackStoreItem StarterPack { get; private set; }
    private bool IsReady => true;

    [PostConstruct]
    public void PostConstruct()
    {
      Store.RegisterItemProvider(this);
      NewMinerUnlocked.AddListener(OnMinerUnlocked);
    }

    private void OnMinerUnlocked(Miner miner)
    {
      Check();
    }

    /// <summary>
    /// EndTime is saved only while the pack is active, so a finished or never-started pack reloads
    /// with no timer.
    /// </summary>
    public override StarterPackSaveData Serialize() => new StarterPackSaveData
    {
      IsBought = StarterPack.AlreadyBought,
      IsOutdated = StarterPack.IsOutdated,
      EndTime = StarterPack.IsActive ? StarterPack.EndTime : (DateTime?) null
    };


    private void Check()
    {
      // A bought or outdated pack never activates again, and an active one is not restarted.
      if (StarterPack.IsActive || StarterPack.AlreadyBought || StarterPack.IsOutdated)
        return;

      // Example: with StartLevel 5, any mine whose MergedMaximum is 5 or more activates the pack
      // for DurationMin minutes.
      if (MinesManager.GetAllMines()
        .Any(mine => mine.MergedMaximum >= Config.General.StartLevel))
      {
        StarterPack.ActivateFor(TimeSpan.FromMinutes(Config.General.DurationMin));
      }
    }

    public override async Task Start()
    {
      Check();
    }

    protected override StarterPackSaveData PrepareInitialSave()
    {
      return new StarterPackSaveData();
    }

    public override bool Deserialize(StarterPackSaveData save, DateTime lastSaveTime)
    {
      StarterPack.ApplyData(save);
      return true;
    }

    public IEnumerable<StoreItem> PrepareStoreItems()
    {
      if (StarterPack == null)
        StarterPack = new StarterPackStoreItem(Config.General);

      yield return StarterPack;
    }
  }
}
