/*
 * Shows the loaded town's name and its star progress as a tweened slider and a stars/total label.
 * The town is only known once TownLoaded fires, which also recalculates progress; the game-start
 * callback calls the same method.
 */
using Fenradex.Game.Flow;
using DG.Tweening;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows;
using GalraLio.Utils;
using TMPro;
using LanvoVel.Shared.Ui;
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;

namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Components
{
    public class TownProgressIndicator : InjectableView<TownProgressIndicator>
    {
        [EditorAssigned]
        [SerializeField] private Slider progress;

        [Inject]
        public GameStartedAwaiter GameStarted { get; set; }

        [Inject]
        public TownLoaded TownLoaded { get; set; }

        [Inject]
        public ITownsManager TownsManager { get; set; }

        [Inject]
        public UiBuilder UiBuilder { get; set; }


        [EditorAssigned]
        [SerializeField] private TMP_Text progressValue;

        [EditorAssigned]
        [SerializeField]
        private TMP_Text townName;

        /// <summary>
        /// Null until the first TownLoaded event; RecalculateProgress returns early while it is
        /// null.
        /// </summary>
        private Town town;

        protected override void Start()
        {
            base.Start();
            // Runs once at game start and reads town; if no town is loaded yet, progress is
            // shown once a town loads.
            GameStarted.OnGameStarted(RecalculateProgress);
            TownLoaded.AddListener(OnTownLoaded);
        }

        private void OnTownLoaded(Town town)
        {
            this.town = town;
            townName.text = town.Name;
            RecalculateProgress();
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
            TownLoaded?.RemoveListener(OnTownLoaded);
        }

        public void RecalculateProgress()
        {
            if (town == null) return;
            // The cast makes this a float division: 3 stars of 10 gives 0.3, where integer
            // division would give 0.
            var normalized = (float) town.Stars/town.TotalStars;
            // Animates the slider to the new fraction over 0.2 s, while the label below updates at
            // once, for example to "3/10".
            progress.DOValue(normalized, 0.2f);
            progressValue.text = $"{town.Stars}/{town.TotalStars}";
        }
    }
}
