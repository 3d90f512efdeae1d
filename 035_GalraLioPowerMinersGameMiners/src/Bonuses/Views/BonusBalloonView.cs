/*
 * Drives one bonus balloon in the scene: it holds a single offer, flies along a path, and on tap
 * either accepts an auto-given offer at once or opens a window for it. Accepted, refused and
 * ignored signals reach every balloon, and each one reacts only to its own offer, compared by
 * reference, by destroying itself. Switching mines, or ending the flight with no window open,
 * dispatches ignored, which comes back through the same destroy path. InitWith must be called
 * before a tap or flight, because both read offer.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using GalraLio.PowerMiners.Game.Miners.Bonuses.Views.Ui;
using LanvoVel.Shared.Ui;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses.Views
{
    public class BonusBalloonView : View
    {
        private Tween flyTween;
        private BalloonOffer offer;
        private BalloonBonusWindow window;
        [Inject]
        public UiBuilder UiBuilder { get; set; }
        [Inject]
        public BalloonOfferIgnored BalloonOfferIgnored { private get; set; }
        [Inject]
        public BalloonOfferRefused BalloonOfferRefused { private get; set; }
        [Inject]
        public BalloonOfferAccepted BalloonOfferAccepted { get; set; }
        [Inject]
        public MineSwitched MineSwitched { get; set; }
        public void InitWith(BalloonOffer offer)
        {
            this.offer = offer;
        }
        protected override void Start()
        {
            base.Start();
            BalloonOfferAccepted.AddListener(OnOfferAccepted);
            BalloonOfferRefused.AddListener(OnOfferRefused);
            // Ignored shares the refused handler, so both end with the balloon destroyed.
            BalloonOfferIgnored.AddListener(OnOfferRefused);
            MineSwitched.AddListener(OnMineSwitched);
        }
        private void OnMineSwitched(Mine mine)
        {
            // Dispatches instead of destroying directly so other listeners also learn of the
            // ignore; the refused handler then destroys this balloon.
            BalloonOfferIgnored.Dispatch(offer);
        }
        private void OnOfferRefused(BalloonOffer offer)
        {
            // !this is true once Unity has destroyed this object; the reference check drops
            // signals meant for other balloons.
            if (!this || !ReferenceEquals(offer, this.offer))
            {
                return;
            }
            Destroy(gameObject);
        }
        private void OnOfferAccepted(BalloonOffer offer)
        {
            if (!this || !ReferenceEquals(offer, this.offer))
            {
                return;
            }
            // Killing the flight stops its completion callback from dispatching ignored for an
            // offer already accepted.
            flyTween.Kill();
            Destroy(gameObject);
        }
        public void Fly(List<Transform> path, float flyDuration)
        {
            // Snaps to the first path point in world space, then tweens through every point's
            // local position on a Catmull-Rom curve at constant speed.
            transform.position = path.First().position;
            flyTween = transform.DOLocalPath(path.Select(tr => tr.localPosition).ToArray(), flyDuration, PathType.CatmullRom)
                .SetEase(Ease.Linear).OnComplete(() =>
                {
                    flyTween.Kill();
                    // The first test covers a window never opened, the second one already
                    // destroyed; while the window is open, its closing decides the outcome
                    // instead.
                    if (window == null || !window)
                    {
                        BalloonOfferIgnored.Dispatch(offer);
                    }
                });
        }
        [UsedImplicitly]
        public void OnTap()
        {
            // Auto-given offers skip the window and are accepted on tap.
            if (offer.AutoGive)
            {
                BalloonOfferAccepted.Dispatch(offer);
                return;
            }
            // Keeping the reference lets the flight end without dispatching ignored while the
            // window is open.
            window = UiBuilder.CreateWindowWithOptions<BalloonBonusWindow>(new BonusWindowOptions
            {
                Offer = offer
            });
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Null-conditional calls tolerate a view destroyed before its signals were injected.
            BalloonOfferAccepted?.RemoveListener(OnOfferAccepted);
            BalloonOfferRefused?.RemoveListener(OnOfferRefused);
            BalloonOfferIgnored?.RemoveListener(OnOfferRefused);
            MineSwitched?.RemoveListener(OnMineSwitched);
        }
    }
}
