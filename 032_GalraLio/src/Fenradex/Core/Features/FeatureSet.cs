/*
 * Keeps a registry of game features and ties their lifecycle to game flow signals. Features are
 * injected and stored when registered. When the game starts, suspension state is applied and each
 * feature that is not yet available subscribes to its unlock events. On reload, all features
 * unsubscribe and the list is emptied, so they must be registered again.
 */
using System.Collections.Generic;
using System.Linq;
using strange.extensions.injector.api;
using GalraLio.PowerMiners.Game.Flow;

namespace Fenradex.Core.Features
{
    public class FeatureSet : IFeatureSet
    {
        [Inject]
        public IInjectionBinder Binder { get; set; }

        [Inject]
        public IFeatureSuspender FeatureSuspender { get; set; }
        
        
        [Inject]
        public GameStarted GameStarted { get; set; }
        
        [Inject]
        public GameIsReloading GameIsReloading { get; set; }

        private readonly List<GameFeature> features = new List<GameFeature>();
        
        [PostConstruct]
        public void Init()
        {
            this.GameStarted.AddListener
            (() =>
             {
                 // Suspension is applied before the availability check because IsAvailable depends
                 // on IsSuspended; a suspended feature counts as unavailable and still subscribes.
                 this.FeatureSuspender.ProcessSuspendedFeatures(this.features);
                 foreach (var feature in this.features.Where(feature => !feature.IsAvailable))
                 {
                     feature.Subscribe();
                 }
             }
            );

            this.GameIsReloading.AddListener(() =>
            {
                foreach (var feature in this.features)
                {
                    feature.Unsubscribe();
                }
                this.features.Clear();
            });
        }

        public void RegisterFeature(GameFeature feature)
        {
            // Injection fills the feature's FeatureUnlocked signal, which Unlock dispatches.
            this.Binder.injector.Inject(feature, false);
            this.features.Add(feature);
        }

        public GameFeature GetFeature<T>() where T : GameFeature
        {
            return this.features
                       .OfType<T>()
                       .FirstOrDefault();
        }
        
        public GameFeature GetFeatureById(string id) =>
            this.features.FirstOrDefault(feature => feature.Id == id);
    }
}
