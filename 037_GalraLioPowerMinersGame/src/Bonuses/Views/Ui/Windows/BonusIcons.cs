using System.Collections.Generic;
using System.Linq;
using GalraLio.InspectorHelpers;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Bonuses.Views.Ui.Windows
{
    /// <summary>
    /// Maps a bonus type to its icon sprite.
    /// </summary>
    [CreateAssetMenu(menuName = "PowerMiners/Icons/Bonuses", fileName = "BonusIcons")]
    public class BonusIcons : ScriptableObject
    {
        [ReorderableList]
        public List<TypedIcon> Icons = new List<TypedIcon>();

        /// <summary>
        /// Null for a type without an icon.
        /// </summary>
        public Sprite IconByType(BonusType type)
            => Icons.FirstOrDefault(icon => icon.Type == type)?.Icon;

        [System.Serializable]
        public class TypedIcon
        {
            public BonusType Type;

            public Sprite Icon;
        }
    }
}
