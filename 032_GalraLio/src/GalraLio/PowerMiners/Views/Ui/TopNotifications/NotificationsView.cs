/*
 * Shows queued top notifications one at a time, each built from the first prefab whose CanShow
 * accepts it, with a background faded in while any is shown. A NotificationView slides in from 200
 * units above its resting y and schedules its own hide after showTime. It then slides back up,
 * destroys itself and raises Closed, so the next queued item starts. QuickHide closes it early,
 * but only between the end of the slide-in and the start of the slide-out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using JetBrains.Annotations;
using GalraLio.Shared.Ui;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Utils;
using UnityEngine;

namespace GalraLio.PowerMiners.Views.Ui.TopNotifications {
    public class NotificationsView : strange.extensions.mediation.impl.View {
        [Header("Timings"), Range(3f, 8f), SerializeField] private float showTime = 6f;
        [Range(0.5f, 3f), SerializeField] private float animationTime = 1.5f;
        [Range(0.1f, 1f), SerializeField] private float backFadeTime = 0.25f;

        [Header("Components")]
        [SerializeField] private Transform notificationParent;
        [SerializeField] private List<NotificationView> prefabs;
        [SerializeField] private CanvasGroup back;

        private readonly List<TopNotification> notifications = new List<TopNotification>();
        
        /// <summary>
        /// Set while a view is on screen; it gates TryShowNextNotification so queued items wait for
        /// Closed.
        /// </summary>
        private bool isShowingNotification;
    
        public void QueueNotification(TopNotification notification) {
            notifications.Add(notification);
            TryShowNextNotification();
        }

        private void TryShowNextNotification() {
            if (isShowingNotification) {
                return;
            }
        
            // With an empty queue the background fades out, which is how it disappears after the
            // last view closes.
            if (!notifications.Any()) {
                if (back.alpha > 0f)
                    back.FadeOut(backFadeTime);
                
                return;
            }
            
            if (back.alpha < 1f)
                back.FadeIn(backFadeTime);
            
            var notification = notifications[0];
            // Items are taken first in, first out.
            notifications.RemoveAt(0);
            
            var prefab = GetPrefabFor(notification);
            // With no matching prefab the item is logged and dropped, and the showing flag is left
            // unset.
            if (prefab == null) {
                Debug.Log($"Could not find suitable prefab for {notification}");
                return;
            }
            
            var notificationView = Instantiate(prefab, notificationParent);
            notificationView.InitWith(notification);
            // With the defaults the view slides in over 1.5 s, starts hiding at 6 s and is gone at
            // 7.5 s, since CloseAfter and Show start in the same call.
            notificationView.CloseAfter(showTime);
            notificationView.Show(animationTime);
            isShowingNotification = true;
            notificationView.Closed += () => {
                isShowingNotification = false;
                TryShowNextNotification();
            };
        }

        private NotificationView GetPrefabFor(TopNotification notification) {
            // Prefab order matters: when several prefabs accept a notification, the earliest in
            // the list wins.
            return prefabs.FirstOrDefault(view => view.CanShow(notification));
        }
    }

    public class TopNotification {

    }

    public abstract class NotificationView : strange.extensions.mediation.impl.View {
        [Inject] public IWindowsChecker WindowsChecker { get; set; }
        [Inject] public UiBuilder UiBuilder { get; set; }

        private bool isAnimating;
        private float animationTime;
        public event Action Closed;

        public abstract bool CanShow(TopNotification notification);
        public abstract void InitWith(TopNotification notification);

        public void CloseAfter(float showTime) {
            // The delayed call is not linked to this view's lifetime, so Hide checks whether the
            // object still exists.
            DOVirtual.DelayedCall(showTime, Hide);
        }

        public void Show(float time) {
            animationTime = time;
            isAnimating = true;

            // From(true) treats 200 as an offset, so the view starts 200 units above its current
            // local y and moves down to it.
            transform.DOLocalMoveY(200f, animationTime)
                .From(true)
                .OnComplete(() => { isAnimating = false; });
        }

        private void Hide() {
            isAnimating = true;
            if (!this) {
                return;
            }

            transform.DOLocalMoveY(200f, animationTime)
                .SetRelative()
                .OnComplete(() => {
                    if (gameObject) {
                        Destroy(gameObject);
                        Closed?.Invoke();
                    }
                });
        }

        protected void TryOpenWindow<T>() where T : Window {
            if (WindowsChecker.IsWindowOpened<T>()) {
                return;
            }
            
            UiBuilder.CreateWindow<T>();
        }

        [UsedImplicitly]
        public void QuickHide() {
            // Ignored during either slide, so a tap cannot destroy the view mid-tween.
            if (isAnimating) {
                return;
            }
            
            OnClick();
            Destroy(gameObject);
            Closed?.Invoke();
        }

        protected abstract void OnClick();
    }

    public abstract class NotificationView<T> : NotificationView where T : TopNotification {
        public override bool CanShow(TopNotification notification) {
            return notification is T;
        }

        /// <summary>
        /// A notification of another type is ignored rather than cast to null.
        /// </summary>
        public override void InitWith(TopNotification notification) {
            if (!CanShow(notification)) {
                return;
            }
            
            InitInternalWith(notification as T);
        }

        protected abstract void InitInternalWith(T notification);
    }
}
