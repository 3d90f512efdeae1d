/*
 * Carousel pages start locked or unlocked from the serialized flag and raise PlateUnlocked when
 * they become usable. Once the game has started, FeatureCarouselPlate clears the flag and notifies
 * at once if feature T is already available, or otherwise after awaiting its unlock;
 * GameSceneCarousel and the carousel buttons listen to rebuild and re-enable.
 */
using Fenradex.Core;
using Fenradex.Core.Features;
using Fenradex.Game.Flow;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows {
    public class CarouselPlate : View {
        [SerializeField] protected bool disabled;

        public event System.Action PlateUnlocked;
        
        public bool Disabled => disabled;

        /// <summary>
        /// Lets subclasses raise PlateUnlocked, since a C# event can only be invoked from its
        /// declaring class.
        /// </summary>
        protected void Notify() {
            PlateUnlocked?.Invoke();
        }
    }

    public abstract class FeatureCarouselPlate<T> : CarouselPlate where T : GameFeature {
        [Inject] public IFeatureSet FeatureSet { get; set; }
        [Inject] public GameStartedAwaiter GameStartedAwaiter { get; set; }

        protected override void Start() {
            base.Start();
            GameStartedAwaiter.OnGameStarted(async () => {
                var feature = FeatureSet.GetFeature<T>();
                if (feature.IsAvailable) {
                    disabled = false;
                    Notify();
                    return;
                }
                    
                await feature.TillUnlocked();
                disabled = false;
                Notify();
            });
        }
    }
    
}
