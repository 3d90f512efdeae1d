/*
 * Editable asset that maps collection set ids to sprites. Lookups return the first entry whose
 * CollectionId matches, and because they use First they throw if none matches.
 */
using System.Collections.Generic;
using GalraLio.InspectorHelpers;
using UnityEngine;
using System.Linq;

namespace GalraLio.PowerMiners.Game.Miners.Collections.Views
{
    [CreateAssetMenu(menuName = "PowerMiners/Icons/Collections", fileName = "CollectionIcons")]
    public class CollectionIcons : ScriptableObject
    {
        [ReorderableList]
        public List<TypedIcon> Icons;

        public Sprite IconByType(string id)
            => Icons.First(icon => icon.CollectionId == id).Icon;

        public Sprite GetIconFor(MinersCollectionSet set) 
            => IconByType(set.Id);

        [System.Serializable]
        public class TypedIcon
        {
            /// <summary>
            /// Must equal a set's Id for GetIconFor to find it.
            /// </summary>
            public string CollectionId;
            
            public Sprite Icon;
        }
    }
}
