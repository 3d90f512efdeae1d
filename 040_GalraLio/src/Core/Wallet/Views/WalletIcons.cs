/*
 * An editable asset that maps each currency type to its sprite, kept as a reorderable list and
 * looked up by type.
 */
using System.Collections.Generic;
using System.Linq;
using GalraLio.InspectorHelpers;
using GalraLio.MyGym.Logic.Currencies;
using UnityEngine;

namespace GalraLio.Core.Wallet.Views
{
    [CreateAssetMenu(menuName = "PowerMiners/Icons/Wallet", fileName = "WalletIcons")]
    public class WalletIcons : ScriptableObject
    {
        [System.Serializable]
        public class TypedIcon
        {
            public CurrencyType Type;
            public Sprite Icon;
        }

        [ReorderableList]
        public List<TypedIcon> Icons;

        /// <summary>
        /// The first matching entry wins; a type with no entry makes First throw
        /// InvalidOperationException.
        /// </summary>
        public Sprite IconByType(CurrencyType type) => Icons.First(icon => icon.Type == type).Icon;
    }
}
