/*
 * Controls the game carousel. SetSwipeAllowedTo only shows or hides the swipe panel. LockAll and
 * UnlockAll also disable or enable the assigned buttons, put the grayscale material on the images
 * or clear it, and fade the canvas groups to alpha 0 or 1.
 */
using System.Collections.Generic;
using Fenradex.Core.Features;
using Fenradex.Game.Flow;
using JetBrains.Annotations;
using GalraLio.PowerMiners.Views.Ui;
using GalraLio.Shared.Utils;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows
{
    public class GameCarouselLocker : View
    {
        [SerializeField, EditorAssigned]
        private CarouselSwipePanel panel;

        [SerializeField, EditorAssigned]
        private List<Button> buttons;

        [SerializeField, EditorAssigned]
        private List<CanvasGroup> groups;

        [SerializeField, EditorAssigned]
        private Material grayscale;

        [SerializeField, EditorAssigned]
        private List<Image> images;

        [Inject]
        public GameStartedAwaiter GameStarted { get; set; }

        [Inject]
        public IFeatureSet FeatureSet { get; set; }

        protected override void Start()
        {
            base.Start();
        }

        void LockAll()
        {
            panel.gameObject.SetActive(false);
            
            foreach (var button in buttons)
            {
                button.enabled = false;
            }

            foreach (var image in images)
            {
                image.material = grayscale;
            }

            foreach (var group in groups)
            {
                group.alpha = 0;
            }
        }

        /// <summary>
        /// Changes only the swipe panel's GameObject; buttons, images and groups keep their state.
        /// The shop tutorial calls this with false at its first step and with true at its last.
        /// </summary>
        public void SetSwipeAllowedTo(bool value)
        {
            panel.gameObject.SetActive(value);
        }

        void UnlockAll()
        {
            panel.gameObject.SetActive(true);
            
            foreach (var button in buttons)
            {
                button.enabled = true;
            }

            foreach (var image in images)
            {
                // A null material makes the Image fall back to its default UI material, which
                // undoes the grayscale set by LockAll.
                image.material = null;
            }

            foreach (var group in groups)
            {
                group.alpha = 1;
            }
        }
    }
}
