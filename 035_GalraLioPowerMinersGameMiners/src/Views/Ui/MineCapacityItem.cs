/*
 * Marks one capacity slot as occupied or free by showing or hiding an editor-assigned child
 * object.
 */
using JetBrains.Annotations;
using UnityEngine;
using View = strange.extensions.mediation.impl.View;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui {
    public class MineCapacityItem : MonoBehaviour {
        [SerializeField]
        [EditorAssigned]
        private GameObject occupied;


        public void SetAsOccupied(bool value) {
            occupied.SetActive(value);
        }
    }
}
