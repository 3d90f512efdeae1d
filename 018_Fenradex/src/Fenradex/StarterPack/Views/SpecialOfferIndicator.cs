/*
 * Sets the "starterPack" badge on the sibling NotificationIcon to the number of available
 * StarterPack offers. It subscribes to special-offer activation and deactivation only after the
 * game has started, recounts on each signal, and OnDestroy removes both listeners.
 */
using Fenradex.SpecialOffers.Logic;
using System.Linq;
using Fenradex.Game.Flow;
using strange.extensions.mediation.impl;
using GalraLio.MyGym.Logic.SpecialOffers;
using GalraLio.Shared.Ui.Components;
using UnityEngine;

namespace Fenradex.StarterPack.Views
{
  [RequireComponent(typeof(NotificationIcon))]
  public class SpecialOfferIndicator: View
  {
    [Inject] public SpecialOfferDeactivated OfferDeactivated { get; set; }
    [Inject] public SpecialOfferActivated   OfferActivated   { get; set; }
    [Inject] public IOffersProvider         OffersProvider   { get; set; }
    [Inject] public GameStartedAwaiter      GameStartedAwaiter { get; set; }

    private NotificationIcon notificationIcon;

    protected override void Start()
    {
      base.Start();
      
      notificationIcon = GetComponent<NotificationIcon>();
      GameStartedAwaiter.OnGameStarted(() =>
      {
        OfferDeactivated.AddListener(Refresh);
        OfferActivated.AddListener(Refresh);

        Refresh();
      });
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();

      OfferDeactivated?.RemoveListener(Refresh);
      OfferActivated?.RemoveListener(Refresh);
    }

    /// <summary>
    /// The signal's offer argument is ignored. Its default value lets this method serve both as a
    /// listener and as a plain call.
    /// </summary>
    private void Refresh(SpecialOfferBase o = null)
    {
      notificationIcon.Set("starterPack", OffersProvider.GetAvailableOffersByType(OfferType.StarterPack).Count());
    }
  }
}
