/*
 * Shows a scrollable map of towns by placing one TownMapPrefab per view model at editor-set
 * places. It then either centres the first incomplete town or plays a progression sequence. With
 * AnimateOpening, the newest unlocked and completed flags are cleared so the sequence can replay
 * them: completing the current town, scrolling along the path while it draws, unlocking the next
 * town, showing its ribbon and revealing the go button. Dragging, the back button and back presses
 * stay disabled in that mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using JetBrains.Annotations;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.PowerMiners.Game.Towns.Views;
using GalraLio.Shared.Views.Carousel;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Utils;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows {
    public class MapWindow : Window<MapWindowOptions> {
        
        [SerializeField, EditorAssigned]
        private List<Transform> townPlaces;
        [SerializeField, EditorAssigned]
        private TownMapPrefab townPrefab;
        [SerializeField, EditorAssigned]
        private LockableScrollRect scrollView;
        [SerializeField, EditorAssigned]
        private Button backButton;
        [SerializeField, EditorAssigned]
        private Button goButton;

        [Inject]
        public ITownsManager TownsManager { get; set; }
        
        [Inject]
        public ITownResourcesProvider TownResourcesProvider { get; set; }

        protected override MapWindowOptions DefaultOptions => new MapWindowOptions();

        protected override void Prepare() {
            
        }

        public override void OnBackPressed() {
            if (!Options.AnimateOpening) {
                Close();
            }
        }

        protected override async void OnWindowOpened() {
            var viewModels = GetViewModels();

            if (Options.AnimateOpening) {
                // The view model objects are changed in place, including any supplied through
                // Options.ViewModels. Last throws if no entry is unlocked or none is completed.
                viewModels.Last(view => view.Unlocked).Unlocked = false;
                viewModels.Last(view => view.Completed).Completed = false;

                scrollView.ManualDragAllowed = false;
                backButton.gameObject.SetActive(false);
            }

            var instances = new List<TownMapPrefab>();
            // Index i pairs the i-th view model with the i-th place, and only the shorter count is
            // used. With 5 view models and 4 places, the fifth town is not shown.
            for (int i = 0; i < Math.Min(viewModels.Count, townPlaces.Count); i++) {
                var viewModel = viewModels[i];
                var place = townPlaces[i];
                var instance = Instantiate(townPrefab, place);
                instance.Init(viewModel, TownResourcesProvider);
                instances.Add(instance);
            }
            
            if (Options.AnimateOpening) {
                // Both lookups run over placed instances only, so the newest unlocked town and the
                // first locked town must be among them or Last/First throws.
                var lastTown = instances.Last(view => view.ViewModel.Unlocked);
                var nextTown = instances.First(view => !view.ViewModel.Unlocked);
                scrollView.verticalNormalizedPosition = PositionToShowElementAtCenter(lastTown);
                // animate complete tower
                lastTown.AnimateCompleting();
                await 1;
                var duration = 2f;
                // Starts from the position already centred on lastTown. The scroll and the path
                // share one duration, so the view follows the path as it draws.
                DOVirtual.Float(
                        scrollView.verticalNormalizedPosition,
                        PositionToShowElementAtCenter(nextTown),
                        duration, 
                        value => scrollView.verticalNormalizedPosition = value
                    )
                    .SetEase(Ease.Linear);
                lastTown.AnimatePath(duration);
                await duration;
                // animate open next tower
                nextTown.AnimateOpening(3f);
                await 3f;
                nextTown.ShowRibbon();
                await 1f;
                goButton.gameObject.SetActive(true);
                goButton.transform.Punch(1, 0.2f, 0.5f);
            }
            else {
                // Centres the first town not yet completed, or the last placed town when all are
                // completed. Last throws if nothing was placed.
                var firstTownPosition =
                    PositionToShowElementAtCenter(instances.FirstOrDefault(view => !view.ViewModel.Completed) ?? instances.Last());
                scrollView.verticalNormalizedPosition = firstTownPosition;
            }
        }

        /// <summary>
        /// Maps the screen centre into content space and measures its vertical gap to the town's
        /// parent place, which assumes the places sit directly in the content. That gap, divided by
        /// the scrollable height, shifts the current normalized position. Example: content 3000
        /// tall, viewport 1000, gap 400 gives +0.2.
        /// </summary>
        private float PositionToShowElementAtCenter(Component town) {
            var camera = Camera.main;
            var screenPoint = camera.ViewportToScreenPoint(new Vector3(0.5f, 0.5f, 0));
            Vector2 pos;
            var content = scrollView.content;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(content, screenPoint, camera, out pos);
            var localPosition = town.transform.parent.GetComponent<RectTransform>().anchoredPosition;
            var delta = localPosition.y - pos.y;
            var contentSize = content.rect.height - scrollView.viewport.rect.height;
            var normalizedPosition = scrollView.verticalNormalizedPosition + delta / contentSize;
            
            return normalizedPosition;
        }

        private List<TownViewModel> GetViewModels() {
            // Supplied view models take precedence. Otherwise one is built per town in
            // TownsManager order.
            var viewModels = Options.ViewModels ?? TownsManager.AllTowns
                .Select(town => new TownViewModel(town))
                .ToList();
            
            return viewModels;
        }
    }
}
