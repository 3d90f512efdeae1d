/*
 * A Unity asset, created from the editor menu, that pairs a town index with building ids. Each
 * building id has its own array of stage sprites.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Towns {
    [CreateAssetMenu(menuName = "PowerMiners/Town Settings", fileName = "TownSettings")]
    public class TownSettings : ScriptableObject {
        public int TownIndex;
        public List<BuildingImagesConfig> Buildings;
    }

    [System.Serializable]
    public class BuildingImagesConfig {
        public string Id;
        public Sprite[] Stages;
    }
}
