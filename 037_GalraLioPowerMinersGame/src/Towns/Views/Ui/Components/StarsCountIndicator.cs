/*
 * Shows the total stars across all towns as text. It is hidden at game start when that total is
 * zero, and pops back in with a scale tween on the first animated building upgrade after that.
 * Both handlers recompute the sum from TownsManager rather than keeping a running count.
 */
using System.Linq;
using DG.Tweening;
using JetBrains.Annotations;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.Shared.Utils;
using UnityEngine;
using strange.extensions.mediation.impl;
using GalraLio.PowerMiners.Game.Flow;
using TMPro;

namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Components
{
    public class StarsCountIndicator : View
    {
        [EditorAssigned]
        [SerializeField]
        private TMP_Text text;
        
        [Inject]
        public GameStarted GameStarted { get; set; }
        
        [Inject]
        public BuildingUpgraded BuildingUpgraded { get; set; }
        
        [Inject]
        public ITownsManager TownsManager { get; set; }

        protected override void Start()
        {
            base.Start();
            GameStarted.AddListener(OnGameStarted);
            BuildingUpgraded.AddListener(OnBuildingUpgraded);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            GameStarted?.RemoveListener(OnGameStarted);
            BuildingUpgraded?.RemoveListener(OnBuildingUpgraded);
        }

        private void OnBuildingUpgraded(Building building, Animated animated)
        {
            // Non-animated upgrades leave the text unchanged; it is refreshed again on the next
            // animated upgrade.
            if (!animated)
            {
                return;
            }
            var stars = TownsManager.AllTowns.Sum(town => town.Stars);
            text.text = stars.ToString();
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
                // From() makes the tween start at zero scale and grow back to the current scale
                // over 0.25 s.
                transform.DOScale(Vector3.zero, 0.25f).From();
            }
        }

        private void OnGameStarted()
        {
            var stars = TownsManager.AllTowns.Sum(town => town.Stars);
            text.text = stars.ToString();
            if (stars == 0)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
