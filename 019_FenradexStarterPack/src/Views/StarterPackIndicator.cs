/*
 * Drives a notification badge on the same object that shows while the starter pack is available.
 * The badge is re-evaluated after game start and on every activation or deactivation signal.
 */
using Fenradex.Game.Flow;
using Fenradex.StarterPack.Logic;
using UnityEngine;
using strange.extensions.mediation.impl;
using GalraLio.Shared.Ui.Components;

namespace Fenradex.StarterPack.Views
{
  [RequireComponent(typeof(NotificationIcon))]
  public class StarterPackIndicator : View
  {
    private NotificationIcon notificationIcon;
    
    [Inject]
    public StarterPackDeactivated StarterPackDeactivated { get; set; }

    [Inject]
    public StarterPackActivated StarterPackActivated { get; set; }

    [Inject]
    public IStarterPackProvider StarterPackProvider { get; set; }

    [Inject]
    public GameStartedAwaiter GameStartedAwaiter { get; set; }

    protected override void Start()
    {
      base.Start();

      // RequireComponent guarantees that a NotificationIcon exists on this object.
      notificationIcon = GetComponent<NotificationIcon>();
      
      GameStartedAwaiter.OnGameStarted(() =>
      {
        StarterPackDeactivated.AddListener(Refresh);
        StarterPackActivated.AddListener(Refresh);
        Refresh();
      });
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();

      StarterPackDeactivated?.RemoveListener(Refresh);
      StarterPackActivated?.RemoveListener(Refresh);
    }

    private void Refresh()
    {
      // The badge key starterPack gets count 1 when the pack is available and 0 otherwise.
      notificationIcon.Set("starterPack", StarterPackProvider.IsStarterPackAvailable ? 1 : 0);
    }
  }
}
