using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace GalraLio.Shared.Ui.Components
{
    /// <summary>
    /// A badge that shows how many things wait for the player. Each source sets its own count under
    /// a key; the badge shows the sum and hides when it is zero.
    /// </summary>
    public class NotificationIcon : MonoBehaviour
    {
        [SerializeField] private GameObject badge;

        [SerializeField] private TMP_Text counter;

        private readonly Dictionary<string, int> counts = new Dictionary<string, int>();

        public bool IsVisible { get; private set; }

        public string Text { get; private set; } = string.Empty;

        public int Total => counts.Values.Sum();

        public void Set(string key, int count)
        {
            counts[key] = count < 0 ? 0 : count;
            var total = Total;
            SetVisibleTo(total > 0, total.ToString());
        }

        public void SetVisibleTo(bool visible, string text)
        {
            IsVisible = visible;
            Text = text ?? string.Empty;

            if (counter != null)
            {
                counter.text = Text;
            }

            if (badge != null)
            {
                badge.SetActive(visible);
            }
        }

        /// <summary>
        /// Hides the badge at once; the counts stay, so the next Set shows the right sum.
        /// </summary>
        public void QuickHide()
        {
            SetVisibleTo(false, Text);
        }
    }
}
