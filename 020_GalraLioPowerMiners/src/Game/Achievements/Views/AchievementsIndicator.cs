/*
 * Badge counter for achievements whose current task is complete but which are not finished. It
 * waits for the game-started awaiter before subscribing to the completed and claimed signals and
 * making the first count. After that, it recounts the whole list on every event. The count is
 * written to the sibling NotificationIcon under the "achievements" key.
 */
using System.Linq;
using Fenradex.Achievements;
using Fenradex.Game.Flow;
using strange.extensions.mediation.impl;
using GalraLio.Shared.Ui.Components;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Achievements.Views
{

    [RequireComponent(typeof(NotificationIcon))]
    public sealed class AchievementsIndicator : View
    {
        private NotificationIcon notificationIcon;

        [Inject] public IAchievements Achievements { private get; set; }
        [Inject] public AchievementClaimed AchievementClaimed { private get; set; }
        [Inject] public AchievementCompleted AchievementCompleted { private get; set; }
        [Inject] public GameStartedAwaiter GameStarted { private get; set; }

        /// <summary>
        /// Caches the NotificationIcon that RequireComponent guarantees on the same object.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            
            notificationIcon = GetComponent<NotificationIcon>();
        }

        protected override void Start()
        {
            base.Start();

            // Deferred until the game has started, so no count is shown and no event is handled
            // earlier.
            GameStarted.OnGameStarted(() =>
            {
                AchievementCompleted.AddListener(OnAchievementUpdated);
                AchievementClaimed.AddListener(OnAchievementUpdated);

                UpdateView();
            });
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            AchievementCompleted?.RemoveListener(OnAchievementUpdated);
            AchievementClaimed?.RemoveListener(OnAchievementUpdated);
        }

        /// <summary>
        /// The event data is ignored, and the whole list is recounted.
        /// </summary>
        private void OnAchievementUpdated(AchievementEventData eventData)
        {
            UpdateView();
        }

        private void UpdateView()
        {
            // Three items ready to claim plus one finished item gives a count of 3.
            var achievements = Achievements.Items.Where(t => t.IsCompletedCurrentTask() && !t.IsFinished()).ToList();
            notificationIcon.Set("achievements", achievements.Count);
        }
    }
}
