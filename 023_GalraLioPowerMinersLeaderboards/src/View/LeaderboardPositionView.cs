/*
 * Shows a medal background for top ranks. A zero-based Position inside the medals list picks that
 * sprite and enables the background; any other value hides it. The getter returns the stored value
 * plus one.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Leaderboards.View
{
    [Binding]
    public sealed class LeaderboardPositionView : MonoBehaviour
    {
        [SerializeField] [EditorAssigned] private List<Sprite> medals = new List<Sprite>();
        [SerializeField] [EditorAssigned] private Image background;

        [Binding]
        public int Position {
            get => position + 1; 
            set
            {
                // With three medals, 2 shows medals[2], while 3 or -1 hides the background.
                var hasMedal = value >= 0 && value < medals.Count;

                if (hasMedal)
                {
                    background.sprite = medals[value]; 
                }

                background.enabled = hasMedal;
                position = value;
            }
        }
        
        private int position;
    }
}
