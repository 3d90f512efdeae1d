/*
 * Shows this button only while some offer of the configured OfferType is available, and while
 * shown counts down once per second to the first such offer's limit expiration. Refresh runs once
 * the game has started and again on every special-offer activation or deactivation signal,
 * restarting the timer coroutine each time. OpenWindow, bound from the UI, opens a
 * SpecialOfferWindow for the first available offer of that type and does nothing if there is none.
 */
using System.Collections;
using System.Linq;
using Fenradex.Game.Flow;
using Fenradex.Localization;
using Fenradex.SpecialOffers.Logic;
using Fenradex.StarterPack.Views.Windows;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using GalraLio.MyGym.Logic.SpecialOffers;
using LanvoVel.Shared.Ui;
using TMPro;
using UnityEngine;

namespace Fenradex.StarterPack.Views 
{
  public class SpecialOfferButton : View
  {
    [Inject] public  SpecialOfferDeactivated OfferDeactivated { get; set; }
    [Inject] public  SpecialOfferActivated   OfferActivated   { get; set; }
    [Inject] public  IOffersProvider         OffersProvider   { get; set; }
    [Inject] public  GameStartedAwaiter      GameStartedAwaiter   { get; set; }
    [Inject] public  UiBuilder               UiBuilder        { get; set; }

    [SerializeField] private TMP_Text   timer;
    [SerializeField] private OfferType offerType;

    private Coroutine timerRoutine;

    protected override void Start()
    {
      base.Start();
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

    [UsedImplicitly]
    public void OpenWindow()
    {
      var offer = OffersProvider.GetAvailableOffersByType(offerType).FirstOrDefault();
      if (offer != null)
        UiBuilder.CreateWindowWithOptions<SpecialOfferWindow>(new SpecialOfferWindowOptions {Offer = offer}, UiRootType.Windows);
    }

    private IEnumerator TimerRoutine()
    {
      var offer = OffersProvider.GetAvailableOffersByType(offerType).First();
      // The loop ends once the component is destroyed, because a destroyed Unity object compares
      // as false, or once play mode ends.
      while (this && Application.isPlaying)
      {
        timer.text = (offer.Descriptor.Limit.ExpirationTime - System.DateTime.UtcNow).ToReadableFormat();
        yield return new WaitForSeconds(1);
      }
    }

    private void Refresh(SpecialOfferBase o = null)
    {
      var available = OffersProvider.GetAvailableOffersByType(offerType).Any();

      gameObject.SetActive(available);
      // Stopping the old coroutine first keeps a single timer running after repeated signals.
      if (timerRoutine != null) StopCoroutine(timerRoutine);
      if (available) timerRoutine = StartCoroutine(TimerRoutine());
    }
  }
}
