/*
 * Base view whose subclass supplies a string that is written once into the sibling TMP_Text when
 * Start runs; later changes to that value are not shown.
 */
using Fenradex.Core;
using Fenradex.Game.Flow;
using strange.extensions.mediation.impl;
using GalraLio.Shared.Localization;
using TMPro;
using UnityEngine;
using JetBrains.Annotations;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui {
    public abstract class StatisticsIndicator : View {
        protected override void Start() {
            base.Start();
            GetComponent<TMP_Text>().SetText(GetValue());
        }

        protected abstract string GetValue();
    }
}
