/*
 * Background button that runs ClickAction on its first click only and can be made fully
 * transparent.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Fenradex.Shared.Ui
{
    [RequireComponent(typeof(Image))]
    [RequireComponent(typeof(Button))]
    public class UiBackground : MonoBehaviour
    {
        private Button button;
        private Image image;
        private bool clicked;
        public Action ClickAction { get; set;  }

        private void Awake()
        {
            this.button = this.GetComponent<Button>();
            this.button.onClick.AddListener(this.Click);
            this.image = this.GetComponent<Image>();
        }

        public void MakeTransparent()
        {
            this.image.color = Color.clear;
        }

        private void Click()
        {
            // The clicked flag is never reset, so ClickAction fires at most once for the object's
            // lifetime, even if it is reassigned.
            if (this.clicked)
            {
                return;
            }
            this.clicked = true;
            this.ClickAction?.Invoke();
        }
    }
}
