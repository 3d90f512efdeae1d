/*
 * Turns per-stage loading progress signals into one overall slider value. Each stage has a weight.
 * A report for a stage counts all earlier stages as finished, adds that stage's weight scaled by
 * its percent, and the sum over the total weight is tweened onto the slider.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.Shared.Utils.Loading {
    public class LoadingIndicator : View {
        [CanBeNull] [SerializeField] [EditorAssigned] private Slider progress;
        [SerializeField] [EditorAssigned] [Range(0.0f, 1.0f)]
        private float minValue;

        /// <summary>
        /// Weights sum to 90, not 100; because the bar divides by the total, a finished
        /// PreparingGame still reaches 1.
        /// </summary>
        private readonly List<LoadingStage> stages = new List<LoadingStage> {
            new LoadingStage(LoadingStageType.Connecting, 10),
            new LoadingStage(LoadingStageType.LoggingIn, 10),
            new LoadingStage(LoadingStageType.LoadingScene, 60),
            new LoadingStage(LoadingStageType.PreparingGame, 10),
        };

        private int totalWeight;

        [Inject] public LoadingStageProgressChanged LoadingStageProgressChanged { get; set; }

        protected override void Awake() {
            base.Awake();
            
            totalWeight = stages.Sum(stage => stage.Weight);
        }

        protected override void Start() {
            base.Start();

            LoadingStageProgressChanged.AddListener(OnLoadingStageProgressChanged);
        }

        private void OnLoadingStageProgressChanged(LoadingStageType stage, int percents) {
            Debug.Log($"{stage}:{percents}");
            var progressSoFar = 0f;
            
            foreach (var s in stages) {
                if (s.Type == stage) {
                    // Example: LoadingScene at 50% gives 10 + 10 + 60 / 100 * 50 = 50, so the bar
                    // moves to 50 / 90 ≈ 0.56, or to minValue if that is higher.
                    progressSoFar += s.Weight / 100f * percents;
                    progress.DOValue(Mathf.Max(minValue, progressSoFar / totalWeight), 0.2f);
                    
                    return;
                }

                // A stage type not in the list runs the loop out and leaves the bar unchanged.
                progressSoFar += s.Weight;
            }
        }
    }

    public class LoadingStage {
        public LoadingStageType Type { get; set; }
        public int Weight { get; set; }

        public LoadingStage(LoadingStageType type, int weight) {
            Type = type;
            Weight = weight;
        }
    }

    public class LoadingStageProgressChanged : strange.extensions.signal.impl.Signal<LoadingStageType, int> { }
}
