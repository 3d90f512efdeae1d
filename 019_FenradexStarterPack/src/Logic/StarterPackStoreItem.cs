/*
 * Holds the starter pack's runtime state and grants its contents on purchase. ApplyData loads the
 * saved flags, builds Content from config and resumes an unexpired timer. ActivateFor starts the
 * timer. Deactivate runs either from the scheduler or after a purchase; it marks the pack
 * outdated, dispatches the deactivation signal and requests a save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenradex.StarterPack.Config;
using GalraLio.Core.Shop.Store;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.Shared.Core;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Shared.Wallet.Currencies.Rewards;
using GalraLio.Utils;

namespace Fenradex.StarterPack.Logic
{
  public class StarterPackStoreItem : StoreItem
  {
    private readonly StarterPackGeneralConfig config;
    private ScheduledAction deactivation;

    [Inject]
    public IRewarder Rewarder { get; set; }

    [Inject]
    public IScheduler Scheduler { get; set; }

    [Inject]
    public StarterPackDeactivated StarterPackDeactivated { get; set; }

    [Inject]
    public StarterPackActivated StarterPackActivated { get; set; }

    [Inject]
    public SaveRequested SaveRequested { get; set; }

    public bool AlreadyBought { get; private set; }
    public IDictionary<CurrencyType, Amount> Content { get; private set; }
    public DateTime EndTime { get; private set; }

    public override string Id { get; }

    public override StoreItemType Type => StoreItemType.Consumable;

    public bool IsActive { get; private set; }

    public bool IsOutdated { get; private set; }

    public StarterPackStoreItem(StarterPackGeneralConfig config) : base(null)
    {
      this.config = config;
      Id = config.InAppId;
    }

    public void ApplyData(StarterPackSaveData data)
    {
      AlreadyBought = data.IsBought;
      IsOutdated = data.IsOutdated;
      // Content is rebuilt from config on every load rather than saved; GiveInternal and the views
      // read it.
      Content = config.Content.ToDictionary(pair => pair.Key, pair => (Amount)pair.Value);

      // Only a saved end time that is still in the future is resumed; for example, an end saved 10
      // minutes from now restarts a 10-minute timer.
      if (!IsOutdated && data.EndTime != null && data.EndTime > DateTime.UtcNow)
      {
        EndTime = data.EndTime.Value;
        ActivateFor(EndTime - DateTime.UtcNow);
      }
    }

    public void ActivateFor(TimeSpan span)
    {
      IsActive = true;
      
      EndTime = DateTime.UtcNow + span;
      deactivation = Scheduler.ScheduleIn(span, Deactivate);

      StarterPackActivated.Dispatch();
    }

    private void Deactivate()
    {
      // Cancels the scheduled deactivation, which matters when a purchase ends the pack before its
      // timer does.
      deactivation?.Cancel();
      IsActive = false;
      // IsOutdated makes Check skip the pack for good, and ApplyData will not resume it.
      IsOutdated = true;
      StarterPackDeactivated.Dispatch();
      SaveRequested.Dispatch(global::GalraLio.MyGym.Logic.Core.Saves.SaveType.ForceOnline);
    }

    protected override void GiveInternal()
    {
      foreach (var pair in Content)
      {
        Rewarder.GiveReward(new CurrencyReward(pair.Value.Of(pair.Key), "StarterPackContent"));
      }

      // Set before Deactivate so that the save it requests already records the purchase.
      AlreadyBought = true;
      Deactivate();
    }
  }

  public class StarterPackDeactivated : strange.extensions.signal.impl.Signal
  {
  }

  public class StarterPackActivated : strange.extensions.signal.impl.Signal
  {
  }
}
