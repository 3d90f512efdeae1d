/*
 * Shows one building of the current town. After the game starts, it finds its Building by id. It
 * then shows either a flat tint (level 0) or the current stage sprite, and spawns an indicator for
 * it. Upgrade signals for the same town and id swap the sprite, with a build effect and scale
 * animation when animation is requested. BuildingImageProvider resolves those sprites from
 * per-town settings assets, which it loads on first use and then caches.
 */
using System.Linq;
using System.Threading.Tasks;
using DG.Tweening;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.PowerMiners.Game.Towns.Views.Ui;
using GalraLio.Shared.Core.Content;
using GalraLio.Shared.Utils;
using LanvoVel.Shared.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.PowerMiners.Game.Towns.Views
{
    public class BuildingView : View
    {
        [SerializeField, EditorAssigned] private GameObject buildFx;
        [SerializeField, EditorAssigned] private BuildingIndicator indicatorPrefab;
        [SerializeField, EditorAssigned] private Transform indicatorParent;
        /// <summary>
        /// Tint shown in place of a sprite while the building is still at level 0.
        /// </summary>
        [SerializeField, EditorAssigned] private Color color;
        /// <summary>
        /// Together with buildingId, selects which upgrade signals this view reacts to; both also
        /// form the object name "townId.buildingId".
        /// </summary>
        [SerializeField, EditorAssigned] private int townId;
        [SerializeField, EditorAssigned] private string buildingId;
        [SerializeField, EditorAssigned] private Image image;

        private BuildingIndicator indicator;
        private Building building;

        [Inject] public IBuildingImageProvider BuildingImageProvider { get; set; }
        [Inject] public BuildingUpgraded BuildingUpgraded { get; set; }
        [Inject] public BuildingTapped BuildingTapped { get; set; }
        [Inject] public Fenradex.Game.Flow.GameStartedAwaiter GameStarted { get; set; }
        [Inject] public ITownsManager TownsManager { get; set; }

        public string BuildingId => buildingId;

        protected override void Start()
        {
            base.Start();

            BuildingUpgraded.AddListener(OnBuildingUpgraded);
            name = $"{townId}.{buildingId}";
            // Building data is only read in OnGameStarted, so building and indicator stay null
            // until the game has started.
            this.GameStarted.OnGameStarted(this.OnGameStarted);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            BuildingUpgraded?.RemoveListener(OnBuildingUpgraded);
        }

        private async void OnGameStarted()
        {
            Town town = this.TownsManager.GetCurrentTown();

            // With no current town, the building is never looked up, the image is not activated
            // and no indicator is created.
            if (town == null)
            {
                return;
            }

            // First throws if the town has no building with this id, so every placed view needs a
            // matching entry in the town.
            building = town.Buildings.First(b => b.Id == buildingId);
            this.image.gameObject.SetActive(true);

            if (building.Level == 0)
            {
                this.image.color = color;
            }
            else
            {
                // The indicator below is created only after this sprite has been awaited.
                image.sprite = await BuildingImageProvider.GetImageFor(building, building.CurrentStage.Stage);
            }

            InstantiateIndicator();
        }

        private void InstantiateIndicator()
        {
            indicator = Instantiate(indicatorPrefab, indicatorParent);
            indicator.Init(building, this);
        }

        private async void OnBuildingUpgraded(Building building, Animated animate)
        {
            // Upgrades are dispatched for every building; only the one matching both id and town
            // index is handled here.
            if (building.Id != buildingId || building.Town.Index != townId)
            {
                return;
            }

            Sprite sprite = await BuildingImageProvider.GetImageFor(building);

            if (animate)
            {
                // Animates only for level 0 or a real change of stage sprite; an animated upgrade
                // that keeps the same sprite leaves the view untouched.
                if (building.Level == 0 || sprite != image.sprite)
                {
                    indicator.Hide();

                    var fx = Instantiate(buildFx, image.transform.position, Quaternion.identity, transform.parent);
                    // The effect object destroys itself once its particle system reports that it
                    // has stopped.
                    fx.GetComponentInChildren<ParticleSystemStoppedListener>().StopAction =
                        () => Destroy(fx.gameObject);

                    // Sequence: wait 0.2, shrink to zero over 0.2 and swap the sprite on
                    // completion, stay hidden through the 2.2 wait, grow back over 0.2, then show
                    // the indicator after 0.4 more.
                    await 0.2f;

                    image.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack).OnComplete(ShowImage);

                    await 2.2f;

                    image.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);

                    await 0.4f;

                    indicator.Show();
                }
            }
            else
            {
                ShowImage();
            }

            // Here building is the upgrade's parameter; the colour resets to white so a level-0
            // tint does not stay on the new sprite.
            async void ShowImage()
            {
                this.image.gameObject.SetActive(true);
                this.image.color = Color.white;
                image.sprite = await BuildingImageProvider.GetImageFor(building);
            }
        }

        [UsedImplicitly]
        public void Tap()
        {
            BuildingTapped.Dispatch(building);
            this.image.transform.Punch(1, 0.1f, 0.2f);
        }
    }

    /// <summary>
    /// Returns stage sprites from the TownSettings asset of the building's town, loading each asset
    /// from Resources once and keeping it in settings.
    /// </summary>
    internal class BuildingImageProvider : IBuildingImageProvider
    {
        [Inject] public ILocalResourcesProvider LocalResourcesProvider { get; set; }

        public Task<Sprite> GetImageFor(Building building)
        {
            return GetImageFor(building, building.CurrentStage.Stage);
        }

        public Task<Sprite> GetImageFor(Building building, int stage)
        {
            int townIndex = building.Town.Index;
            TownSettings townSettings = settings.FirstOrDefault(s => s.TownIndex == townIndex);

            if (townSettings == null)
            {
                // Town index 3 loads "Content/Towns/Town03.Settings"; the added entry lets later
                // calls for that town skip the load.
                townSettings = Resources.Load<TownSettings>($"Content/Towns/Town{townIndex:00}.Settings");
                settings.Add(townSettings);
            }

            Sprite[] images = townSettings.Buildings.FirstOrDefault(config => config.Id == building.Id)?.Stages;

            if (images == null)
            {
                return Task.FromResult<Sprite>(Shared.Views.Ui.Icons.NullImage);
            }

            // Only stages 1 to 5 are accepted, and stage 3 reads images[2]; other stages, like a
            // building with no config, yield Icons.NullImage.
            if (stage < 1 || stage > 5)
            {
                return Task.FromResult<Sprite>(Shared.Views.Ui.Icons.NullImage);
            }

            return Task.FromResult(images?[stage - 1]);
        }

        private readonly System.Collections.Generic.List<TownSettings> settings = new System.Collections.Generic.List<TownSettings>();
    }
}
