/*
 * Renders one map town from a view model: name, icon, locked look and the state of three
 * animators. Each animator is scrubbed through a float parameter, 0 at the start and 0.99 at the
 * end, rather than played. Init sets that parameter directly from the flags. The Animate methods
 * tween it linearly from 0 so MapWindow can sequence them.
 */
using DG.Tweening;
using JetBrains.Annotations;
using GalraLio.PowerMiners.Game.Towns.Views;
using LanvoVel.Shared.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows {
    public class TownMapPrefab : MonoBehaviour {
        [CanBeNull, SerializeField, EditorAssigned]
        private Image icon;
        [SerializeField, EditorAssigned]
        private Text townName;
        [SerializeField, EditorAssigned]
        private GameObject ribbon;
        [CanBeNull, SerializeField, EditorAssigned]
        private Material lockedMaterial;
        [CanBeNull, SerializeField, EditorAssigned]
        private Animator townAnimator;
        [CanBeNull, SerializeField, EditorAssigned]
        private Animator laurelsAnimator;
        [CanBeNull, SerializeField, EditorAssigned]
        private Animator pathAnimator;
        /// <summary>
        /// Animator float parameter names. unlockKey drives the town animator, and completeKey
        /// drives both the laurels and the path.
        /// </summary>
        private string unlockKey = "Unlocking";
        private string completeKey = "Completing";

        public TownViewModel ViewModel { get; private set; }

        /// <summary>
        /// The name, flags and locked look apply immediately. The sprite and the town animator
        /// state are set only after the image load completes, and the caller cannot await that.
        /// </summary>
        public async void Init(TownViewModel town, ITownResourcesProvider provider) {
            ViewModel = town;

            townName.text = town.Name;
            laurelsAnimator.SetFloat(completeKey, town.Completed ? 0.99f : 0);
            pathAnimator.SetFloat(completeKey, town.Completed ? 0.99f : 0);
            if (!town.Unlocked) {
                ribbon.SetActive(false);
                // Locked towns hide the ribbon and use lockedMaterial. Unlocked towns keep the
                // prefab's own settings.
                icon.material = lockedMaterial;
            }

            icon.sprite = await provider.GetTownImage(town.Index);
            townAnimator.SetFloat(unlockKey, town.Unlocked ? 0.99f : 0);
        }

        public void AnimateOpening(float duration) {
            // Clearing the material drops the locked look set by Init while the unlock progress
            // runs.
            icon.material = null;
            DOVirtual.Float(0f, 0.99f, duration, value => townAnimator.SetFloat(unlockKey, value))
                .SetEase(Ease.Linear);
        }
        public void AnimateCompleting() {
            DOVirtual.Float(0f, 0.99f, 1f, value => laurelsAnimator.SetFloat(completeKey, value))
                .SetEase(Ease.Linear);
        }
        public void AnimatePath(float duration) {
            DOVirtual.Float(0f, 0.99f, duration, value => pathAnimator.SetFloat(completeKey, value))
                .SetEase(Ease.Linear);
        }

        public void ShowRibbon() {
            ribbon.SetActive(true);
            ribbon.transform.Punch(1, 0.2f, 0.5f);
        }
    }
}
