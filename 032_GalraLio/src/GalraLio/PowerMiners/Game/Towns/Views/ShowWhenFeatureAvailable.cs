/*
 * Once the game has started, hides this object (or shows it when inverted is set), writes the
 * localized labelUnlocksAt text with the unlock level, and flips visibility when feature T
 * unlocks.
 */
using System;
using Fenradex.Core.Features;
using GalraLio.Shared.Localization;
using GalraLio.Utils.Common;
using TMPro;
using LanvoVel.Shared.Utils;
using UnityEngine;
using strange.extensions.mediation.impl;
using Fenradex.Game.Flow;
using Fenradex.Core;
using JetBrains.Annotations;

namespace GalraLio.PowerMiners.Game.Towns.Views {
    public abstract class ShowWhenFeatureAvailable<T> : View where T : GameFeature {
        [SerializeField, EditorAssigned] private bool inverted;
        [SerializeField, EditorAssigned] private TMP_Text text;

        [Inject] public IFeatureSet FeatureSet { get; set; }
        [Inject] public GameStartedAwaiter GameStarted { get; set; }

        protected abstract int FeatureUnlockLevel { get; }

        protected override void Start() {
            base.Start();
            GameStarted.OnGameStarted(() => {
                // With inverted false the object stays hidden until unlock; with inverted true it
                // is shown only while the feature is locked.
                gameObject.SetActive(inverted);
                
                if (text != null) {
                    text.text = L10n.Localize("labelUnlocksAt", FeatureUnlockLevel);
                }

                Prepare();
            });
        }

        private async void Prepare() {
            // Runs after the game-start callback has set the first state, so the unlock flip
            // always replaces it.
            await FeatureSet.GetFeature<T>().TillUnlocked();
            gameObject.SetActive(!inverted);
        }
    }
}
