/*
 * Shows the starter pack button only while the pack is available, with a countdown to its end time
 * updated every second. Once the game has started, it subscribes to the activation and
 * deactivation signals and re-evaluates visibility on each.
 */
using System;
using System.Collections;
using Fenradex.Game.Flow;
using Fenradex.Localization;
using Fenradex.StarterPack.Logic;
using Fenradex.StarterPack.Views.Windows;
using TMPro;
using UnityEngine;
using strange.extensions.mediation.impl;
using LanvoVel.Shared.Ui;

namespace Fenradex.StarterPack.Views
{
  public class StarterPackButton : View
  {
    [Inject]
    public StarterPackDeactivated StarterPackDeactivated { get; set; }

    [Inject]
    public StarterPackActivated StarterPackActivated { get; set; }

    [Inject]
    public IStarterPackProvider StarterPackProvider { get; set; }

    [Inject]
    public GameStartedAwaiter GameStartedAwaiter { get; set; }

    [Inject]
    public UiBuilder UiBuilder { get; set; }

    [SerializeField]
    private TMP_Text timer;

    protected override void Start()
    {
      base.Start();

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

    public void OpenWindow()
    {
      // Clicks are ignored once the pack is no longer available.
      if (StarterPackProvider.IsStarterPackAvailable)
        UiBuilder.CreateWindow<StarterPackWindow>(UiRootType.Common);
    }

    private IEnumerator TimerRoutine()
    {
      // The loop ends when play stops or when the component is destroyed, since a destroyed Unity
      // object compares false.
      while (this && Application.isPlaying)
      {
        timer.SetText((StarterPackProvider.StarterPack.EndTime - DateTime.UtcNow).ToReadableFormat());
        yield return new WaitForSeconds(1);
      }
    }

    private void Refresh()
    {
      // Activation comes first because a coroutine can only be started on an active object.
      gameObject.SetActive(StarterPackProvider.IsStarterPackAvailable);

      if (StarterPackProvider.IsStarterPackAvailable)
        StartCoroutine(TimerRoutine());
      else
        StopCoroutine(TimerRoutine());
    }
  }
}
