/*
 * Blocks loading until the network is verified, unless the online config allows offline play.
 * Execute retains the command and starts a coroutine that polls the shared
 * InternetReachabilityVerifier. While no connection is found, an AppNeedInternetWindow popup stays
 * open and the status is reset for another pass every half second. On success the popup closes,
 * InternetChecker starts its own checking, the Connecting stage is reported at 100, and the
 * command is released.
 */
using System.Collections;
using System.Collections.Generic;
using Fenradex.Shared;
using Fenradex.Shared.Ui;
using GalraLio.PowerMiners.Config;
using GalraLio.Shared.Utils.Loading;
using LanvoVel.Shared.Strange;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;
using UnityEngine;

namespace LanvoVel.Fairychef.Strange.Commands
{
    public class CheckInternetCommand : strange.extensions.command.impl.Command
    {
        [Inject] public ICoroutineProvider Coroutiner { get; set; }
        [Inject] public UiBuilder UiBuilder { get; set; }
        [Inject] public InternetChecker InternetChecker { get; set; }
        [Inject] public GeneralConfigs GeneralConfigs { get; set; }
        [Inject] public LoadingStageProgressChanged LoadingStageProgressChanged { get; set; }
        
        private Window errorWindow;


        public override void Execute()
        {
            if (GeneralConfigs.OnlineConfig.AllowOfflinePlay)
                return;
            
            // Retain keeps the StrangeIoC command from finishing when Execute returns; Complete
            // releases it once the coroutine succeeds.
            Retain();
            
            Coroutiner.StartCoroutine(CheckInternetRoutine());
        }


        private IEnumerator CheckInternetRoutine()
        {
            while (true)
            {
                var verifier = InternetReachabilityVerifier.Instance;

                // Polls every 0.2 s until the verifier reports a result.
                while (verifier.status == InternetReachabilityVerifier.Status.PendingVerification)
                {
                    yield return new WaitForSeconds(0.2f);
                }

                if (verifier.status == InternetReachabilityVerifier.Status.NetVerified)
                {
                    errorWindow?.Close();

                    InternetChecker.StartChecking();
                    
                    Complete();
                    yield break;
                }
                
                // The popup is created once and reused on later failed passes, so repeated
                // failures do not stack popups.
                if (errorWindow == null)
                    errorWindow = UiBuilder.CreateWindow<AppNeedInternetWindow>();
                
                yield return new WaitForSeconds(0.5f);
                
                verifier.status = InternetReachabilityVerifier.Status.PendingVerification;
            }
        }


        private void Complete()
        {
            LoadingStageProgressChanged.Dispatch(LoadingStageType.Connecting, 100);
            
            Release();
        }
    }
}
