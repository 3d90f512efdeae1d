/*
 * Forwards notifications to the scene's NotificationsView, which is found lazily with
 * FindObjectOfType and cached until that object is destroyed.
 */
using UnityEngine;

namespace GalraLio.PowerMiners.Views.Ui.TopNotifications {
    public class TopNotificationsService : ITopNotificationsService {
        private NotificationsView notificationsView;
        private NotificationsView NotificationsView {
            get {
                // Unity's bool conversion is false for a destroyed view as well as for null, so
                // the view is looked up again after its object is gone.
                if (notificationsView) {
                    return notificationsView;
                }
                
                notificationsView = Object.FindObjectOfType<NotificationsView>();
                if (!notificationsView) {
                    Debug.LogError("Could not find NotificationsView object");
                }

                return notificationsView;
            }
        }
        
        public void QueueNotification(TopNotification notification) {
            this.NotificationsView.QueueNotification(notification);
        }
    }
}
