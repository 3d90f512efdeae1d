/*
 * Asset holding the effect prefabs the mine view spawns; CreateAssetMenu lets one be created from
 * the editor's Create menu.
 */
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Views.Game
{
    [CreateAssetMenu(fileName = "mineFxData", menuName = "[Custom] Create Mine Fx Data")]
    public class MineFxData : ScriptableObject
    {
        [Header("'Happy' stars effects")] 
        public GameObject DropMinerHappyFxPrefab;
        public GameObject MergeHappyFxPrefab;
        
        [Header("other effects")] 
        public GameObject DropMinerFxPrefab;
        public GameObject MergeFxPrefab;
    }
}
