/*
 * Designer-edited asset that maps offer icon ids to sprites.
 */
using System.Collections.Generic;
using System.Linq;
using GalraLio.InspectorHelpers;
using UnityEngine;

namespace Fenradex.Shop.Offers.Views
{
    [CreateAssetMenu(menuName = "PowerMiners/Icons/Offers", fileName = "OfferIcons")]
    public class OfferIcons : ScriptableObject
    {
        [ReorderableList]
        public List<TypedIcon> Icons;
        public Sprite IconById(string type)
        {
            // First throws InvalidOperationException when no entry has this Id; with duplicate Ids
            // the earliest entry in the list wins.
            return Icons.First(icon => icon.Id == type).Icon;
        }

        [System.Serializable]
        public class TypedIcon
        {
            public string Id;
            public Sprite Icon;
        }
    }
}
