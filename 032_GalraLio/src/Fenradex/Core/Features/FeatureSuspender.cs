using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fenradex.Core.Features
{
    /// <summary>
    /// Keeps the ids of the features the player switched off in PlayerPrefs. They are applied to
    /// the registered features when the game starts, and a switch made later applies at once.
    /// </summary>
    public class FeatureSuspender : IFeatureSuspender
    {
        private const string SuspendedFeaturesKey = "Features.Suspended";

        private HashSet<string> suspended;
        private List<GameFeature> features = new List<GameFeature>();

        private HashSet<string> Suspended =>
            suspended ?? (suspended = new HashSet<string>(
                PlayerPrefs.GetString(SuspendedFeaturesKey, "").Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries)));

        public void ProcessSuspendedFeatures(List<GameFeature> features)
        {
            // The list is the feature set's own, so features registered after a reload are seen too.
            this.features = features;

            foreach (GameFeature feature in features.Where(feature => feature.SupportsSuspension))
            {
                feature.SetSuspendedTo(Suspended.Contains(feature.Id));
            }
        }

        public void SetFeatureSuspendedTo(string featureId, bool value)
        {
            GameFeature feature = features.FirstOrDefault(f => f.Id == featureId);
            if (feature != null && !feature.SupportsSuspension)
            {
                Debug.LogError($"Feature {featureId} doesn't support suspension");
                return;
            }

            if (value)
                Suspended.Add(featureId);
            else
                Suspended.Remove(featureId);

            PlayerPrefs.SetString(SuspendedFeaturesKey, string.Join(",", Suspended));
            PlayerPrefs.Save();

            feature?.SetSuspendedTo(value);
        }
    }
}
