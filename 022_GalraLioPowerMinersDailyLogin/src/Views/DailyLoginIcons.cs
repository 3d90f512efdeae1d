/*
 * Asset that maps icon ids to sprites for daily login rewards; it is looked up through the icon
 * registry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio.InspectorHelpers;
using UnityEngine;

namespace GalraLio.PowerMiners.DailyLogin.Views
{
    [CreateAssetMenu(menuName = "PowerMiners/Icons/DailyLogin", fileName = "DailyLoginIcons")]
    public sealed class DailyLoginIcons : ScriptableObject
    {
        [ReorderableList]
        public List<TypedIcon> Icons;

        public Sprite IconById(string type)
        {
            // Uses a linear search, so with duplicate ids the first entry wins.
            var icon = Icons.FirstOrDefault(t => t.Id == type);
            if (icon == null)
            {
                // A missing id throws instead of returning null, and the message names the id.
                throw new Exception($"Can't find icon id: '{type}' for {nameof(DailyLoginIcons)}");
            }

            return icon.Icon;
        }

        [Serializable]
        public class TypedIcon
        {
            public string Id;
            public Sprite Icon;
        }
    }
}
