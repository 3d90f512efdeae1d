using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Fenradex.Shared.Popups
{
    /// <summary>
    /// A button that pops up on Show and hides itself again after a short time, or at once when
    /// clicked; a click runs Clicked.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class QuickHidingButton : MonoBehaviour
    {
        [SerializeField] private float visibleSeconds = 2f;

        private Button button;
        private Coroutine hiding;

        public Action Clicked { get; set; }

        private void Awake()
        {
            this.button = this.GetComponent<Button>();
            this.button.onClick.AddListener(this.Click);
        }

        /// <summary>
        /// Showing it again while visible restarts the hiding delay.
        /// </summary>
        public void Show()
        {
            this.gameObject.SetActive(true);
            if (this.hiding != null)
            {
                this.StopCoroutine(this.hiding);
            }

            this.hiding = this.StartCoroutine(this.HideLater());
        }

        public void Hide()
        {
            if (this.hiding != null)
            {
                this.StopCoroutine(this.hiding);
                this.hiding = null;
            }

            this.gameObject.SetActive(false);
        }

        private void Click()
        {
            this.Hide();
            this.Clicked?.Invoke();
        }

        private IEnumerator HideLater()
        {
            yield return new WaitForSeconds(this.visibleSeconds);
            this.hiding = null;
            this.gameObject.SetActive(false);
        }
    }
}
