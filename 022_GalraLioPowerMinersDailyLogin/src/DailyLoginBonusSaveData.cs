/*
 * Save-game records of claimed daily login bonus rewards, stored under the "DailyLoginBonus"
 * component key; each record holds an activation time, an item id and an optional gift box slot.
 */
using System;
using System.Collections.Generic;
using GalraLio.Shared.Saves.Data.Components;

namespace GalraLio.PowerMiners.DailyLogin
{
    public sealed class DailyLoginBonusItemSaveData
    {
        public DateTime BonusActivation { get; set; }
        public string ItemId { get; set; }
        public int? SubItemIndex { get; set; }
    }

    [SaveComponent("DailyLoginBonus")]
    public sealed class DailyLoginBonusSaveData : IComponentSave
    {
        public List<DailyLoginBonusItemSaveData> Items { get; set; }
    }
}
