/*
 * A bindable row of star objects whose length matches the bound building's current stage. Each
 * assignment of Building rebuilds the row from scratch.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using GalraLio.PowerMiners.Game.Towns.Logic;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows
{
    public class StarsIndicator : MonoBehaviour
    {
        [NotNull, SerializeField, EditorAssigned] private Transform starsParent;
        [NotNull, SerializeField, EditorAssigned] private GameObject simpleStar;

        /// <summary>
        /// Tracks the stars this component spawned, so that the next assignment can destroy exactly
        /// those.
        /// </summary>
        private readonly List<GameObject> stars = new List<GameObject>();

        private Building building;
        [Binding]
        public Building Building
        {
            get { return building; }
            set
            {
                building = value;
                // Old stars are destroyed and the list is cleared before new ones are made;
                // without this, rebinding would stack stars.
                foreach (var star in stars)
                {
                    Destroy(star.gameObject);
                }
                stars.Clear();
                // A stage of 3 spawns three copies of the star prefab under starsParent; a stage
                // of zero or less spawns none.
                for (var i = 0; i < building.CurrentStage.Stage; i++)
                {
                    var star = Instantiate(simpleStar, starsParent);
                    stars.Add(star);
                }
            }
        }
    }
}
