/*
 * Detail panel for one tapped building, exposed to UnityWeld bindings through
 * INotifyPropertyChanged. Show looks up the building's shop item, builds the building and bonus
 * view models, and plays a fade and a scale-in, while Hide clears the remembered building and
 * plays a shrink and fade-out. The remembered building field ties the paths together: a purchase
 * through TryBuy and a BuildingUpgraded signal both run Show again with the equality check off, so
 * the models are rebuilt. While enabled, a coroutine refreshes the current bonus model every half
 * second.
 */
namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Linq;
    using Bonuses.Views.Ui.Windows;
    using Core.Shop;
    using DG.Tweening;
    using JetBrains.Annotations;
    using Logic;
    using Miners.Bonuses;
    using Shop;
    using GalraLio.Shared.Utils;
    using LanvoVel.Shared.Utils;
    using UnityEngine;
    using UnityWeld.Binding;

    [Binding]
    public class BuildingDetailsPanel : strange.extensions.mediation.impl.View, INotifyPropertyChanged
    {
        private IBuildingImageProvider buildingImageProvider;

        [Inject]
        public IBuildingImageProvider BuildingImageProvider
        {
            get
            {
                return buildingImageProvider;
            }
            set
            {
                // The setter raises PropertyChanged only when the value differs, so injecting the
                // same instance again doesn't notify bindings.
                if (Equals(buildingImageProvider, value)) return;

                buildingImageProvider = value;

                OnPropertyChanged("BuildingImageProvider");
            }
        }

        private IBonusActivator bonusActivator;

        [Inject]
        public IBonusActivator BonusActivator
        {
            get
            {
                return bonusActivator;
            }
            set
            {
                if (Equals(bonusActivator, value)) return;

                bonusActivator = value;

                OnPropertyChanged("BonusActivator");
            }
        }

        private IShop shop;

        [Inject]
        public IShop Shop
        {
            get
            {
                return shop;
            }
            set
            {
                if (Equals(shop, value)) return;

                shop = value;

                OnPropertyChanged("Shop");
            }
        }

        private BuildingUpgraded buildingUpgraded;

        [Inject]
        public BuildingUpgraded BuildingUpgraded
        {
            get
            {
                return buildingUpgraded;
            }
            set
            {
                if (Equals(buildingUpgraded, value)) return;

                buildingUpgraded = value;

                OnPropertyChanged("BuildingUpgraded");
            }
        }

        private string name;

        [Binding]
        public string Name
        {
            get
            {
                return name;
            }
            private set
            {
                if (string.Equals(name, value)) return;
				
                name = value;
				
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Starts as a null-object model, so bindings have a non-null Bonus before any building is
        /// shown.
        /// </summary>
        private BonusViewModel bonus = new NullBonusViewModel();

        [Binding]
        public BonusViewModel Bonus
        {
            get
            {
                return bonus;
            }
            private set
            {
                if (Equals(bonus, value)) return;
                
                bonus = value;
                
                OnPropertyChanged("Bonus");
            }
        }

        private BuildingViewModel buildingViewModel;

        [Binding]
        public BuildingViewModel Building
        {
            get
            {
                return buildingViewModel;
            }
            private set
            {
                if (Equals(buildingViewModel, value)) return;
                
                buildingViewModel = value;
                
                OnPropertyChanged("Building");
            }
        }

        /// <summary>
        /// Starting size for the pop-in tween in Show; time is that tween's duration in seconds.
        /// </summary>
        private float scale = 0.9f;
        private float time = 0.2f;

        /// <summary>
        /// Building currently displayed, or null after Hide. Show compares against it to skip
        /// repeated taps, and TryBuy shows it again after a purchase.
        /// </summary>
        private Building building;

        private CanvasGroup cg;

        protected override void Awake()
        {
            base.Awake();

            // Added at runtime; Show and Hide fade through it, so both depend on Awake having run.
            cg = gameObject.AddComponent<CanvasGroup>();
            Bonus = new NullBonusViewModel();
        }

        private void OnEnable()
        {
            // Runs after Awake and again on every reactivation, so the refresh resumes each time.
            StartCoroutine(RefreshRoutine());
        }

        private IEnumerator RefreshRoutine()
        {
            // Refreshes whatever Bonus model is current, the null-object one included, twice per
            // second for as long as the GameObject exists.
            while (gameObject)
            {
                Bonus?.Refresh();
                yield return new WaitForSeconds(.5f);
            }
        }

        protected override void Start()
        {
            base.Start();

            BuildingUpgraded.AddListener(OnBuildingUpgraded);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            // Null-conditional so teardown doesn't throw if the signal was never set.
            BuildingUpgraded?.RemoveListener(OnBuildingUpgraded);
        }

        private void OnBuildingUpgraded(Building b, Animated animate)
        {
            // Redraws only while the panel is active, and passes false so the rebuild happens even
            // when this building is already shown.
            if (gameObject.activeSelf)
            {
                Show(b, false);
            }
        }

        public void Show(Building buildingToShow, bool checkForEquality = true)
        {
            // Repeated taps on the displayed building return early; the upgrade and purchase paths
            // pass false to force a rebuild.
            if (checkForEquality && building == buildingToShow)
            {
                return;
            }
            building = buildingToShow;
            
            // First throws InvalidOperationException when no BuildingShopItem refers to this
            // building, so every building shown here needs a shop entry.
            var shopItem = Shop.GetAll<BuildingShopItem>()
                               .First(item => item.Building == building);

            Building = new BuildingViewModel(
                shopItem, BuildingImageProvider, 
                TryBuy);
			
            // Fades in only when coming from inactive; an already visible panel just replays the
            // scale tween.
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
                cg.FadeIn(0.1f);
            }
			
            // Reset to full size first because From() tweens from 0.9 back to the current scale:
            // starting at 1, the panel goes 0.9 → overshoot → 1 over 0.2 s, but after Hide shrank
            // it, it would end at 0.9.
            transform.localScale = Vector3.one;
            transform
                .DOScale(scale, time)
                .From()
                .SetEase(Ease.OutBack);
            
            // Buildings not started yet show a locked preview built from the second item of
            // GetNextBonus; started ones show the current passive bonus together with the next
            // level's active bonus, and the bonus callback is a no-op.
            if (buildingToShow.NotStartedYet)
            {
                Bonus = new LockedBonusViewModel(buildingToShow.GetNextBonus().Item2);
            }
            else
            {
                Bonus = new ContinuousBonusViewModel(buildingToShow.CurrentPassiveBonus, bonus =>{ }, buildingToShow.GetActiveBonusAtNextLevel());
            }
            
            Name = buildingToShow.Id;
        }

        public void Hide()
        {
            // With the field cleared, the next Show of any building, even the same one, gets past
            // the equality check.
            building = null;
			
            transform.DOScale(0.9f, 0.15f);
            cg.FadeOut(0.1f);
        }

        private async void TryBuy(BuildingShopItem item)
        {
            // After a successful purchase the remembered building is shown again with the equality
            // check off, so its price and level refresh; a failed purchase leaves the view as it
            // is.
            if (await Shop.TryBuy(item, false))
            {
                Show(building, false);
            } 
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copied to a local so a subscriber removed between the null check and the call can't
            // cause a NullReferenceException.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
