/*
 * Tints the sibling Image with selectColor or defaultColor whenever the bound IsSelected is set.
 * The getter always returns false, and the Image is fetched once and cached.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Leaderboards.View
{
    [Binding]
    [RequireComponent(typeof(Image))]
    public sealed class LeaderboardColorSwitcherView : MonoBehaviour
    {
        [SerializeField] [EditorAssigned] private Color defaultColor;
        [SerializeField] [EditorAssigned] private Color selectColor;

        private Image image;
        private Image Image => image ? image : image = GetComponent<Image>();

        [Binding]
        public bool IsSelected { get => default; set => Image.color = value ? selectColor : defaultColor; }
    }
}
