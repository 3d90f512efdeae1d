/*
 * Switches the current town behind a cloud transition. A static flag drops new requests while a
 * switch is running. Retain keeps the command alive across its awaits. The clouds show, a 0.6 s
 * pause follows, the towns manager switch is awaited, the carousel jumps to index 1, and the
 * clouds hide before Release.
 */
using strange.extensions.command.impl;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.Shared.Utils.Clouds;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    public class SwitchTownCommand : Command
    {
        /// <summary>
        /// Static, so it is shared by every instance of this command.
        /// </summary>
        private static bool isSwitching;
        
        [Inject]
        public Town Town { get; set; }

        [Inject]
        public LazyInject<GameSceneCarousel> Carousel { get; set; }

        [Inject]
        public ITownsManager TownsManager { get; set; }

        public override async void Execute()
        {
            if (isSwitching)
                return;
            
            isSwitching = true;
            
            // Without Retain the command could be released at the first await.
            Retain();
            var cloudTransition = Object.FindObjectOfType<CloudsTransition>();
            cloudTransition.Show();
            await 0.6f;
            
            await TownsManager.SwitchTo(Town);
            Carousel.Value.QuickSwitchTo(1);
            cloudTransition.Hide();
            
            Release();
            isSwitching = false;
        }
    }
}
