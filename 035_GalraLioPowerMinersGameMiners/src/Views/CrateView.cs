/*
 * A crate that opens itself if left alone: Init waits waitTillAutoOpen seconds, shakes the crate
 * for 2 seconds and then requests an automatic open, unless it was opened first. TryOpen
 * dispatches the open request and Open destroys the crate's object.
 */
using DG.Tweening;
using strange.extensions.mediation.impl;
using GalraLio.PowerMiners.Game.Miners.Crates;
using LanvoVel.Shared.Utils;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Views
{
    public class CrateView : View
    {
        [Inject] public TryOpenCrate TryOpenCrate { get; set; }
        public Crate Crate { get; private set; }

        [Range(3, 30)]
        [SerializeField]
        [JetBrains.Annotations.EditorAssigned]
        private float waitTillAutoOpen = 5;

        private bool alreadyOpened = false;

        public async void Init(Crate crate)
        {
            Crate = crate;
            await AsyncTools.Wait(waitTillAutoOpen);
            // !this is Unity's check for a destroyed object; the wait can outlast the crate or
            // play mode.
            if (!Application.isPlaying || alreadyOpened || !this)
                return;

            transform.DOShakePosition(2, 8, 20, 90, false, true)
                .SetEase(Ease.InOutSine)
                .OnComplete(() =>
                {
                    // Checked again because a manual open can happen during the shake.
                    if (alreadyOpened)
                        return;
                    TryOpen(false);
                });
        }

        [JetBrains.Annotations.UsedImplicitly]
        public void TryOpen(bool manually = true)
        {
            if (!this)
                return;

            alreadyOpened = true;
            TryOpenCrate.Dispatch(Crate, manually);
        }

        public void Open()
        {
            Destroy(gameObject);
        }
    }
}
