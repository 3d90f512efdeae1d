/*
 * Identifies a mine's resource by its mine index. The icon sprite is resolved through the Icons
 * registry from the MineResourceIcons asset, whose sprite list is ordered by mine.
 */
using GalraLio.InspectorHelpers;
using GalraLio.Shared.Views.Ui;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Resource
{
    public class MineResource
    {
        public MineResource(int mineIndex)
        {
            MineIndex = mineIndex;
        }

        public int MineIndex { get; private set; }
    }

    public static class MineResourceExt
    {
        public static Sprite Icon(this MineResource mineResource)
        {
            return Icons.Get<MineResourceIcons>().IconByType(mineResource);
        }
    }

    [CreateAssetMenu(menuName = "PowerMiners/Icons/MineResource", fileName = "MineResourceIcons")]
    public class MineResourceIcons : ScriptableObject
    {
        [ReorderableList] public System.Collections.Generic.List<Sprite> Icons;

        public Sprite IconByType(MineResource resource)
        {
            // Mine indices start at 1, so MineIndex 1 reads Icons[0]. An index of 0, or one beyond
            // the list's count, throws ArgumentOutOfRangeException.
            return Icons[resource.MineIndex - 1];
        }
    }
}
