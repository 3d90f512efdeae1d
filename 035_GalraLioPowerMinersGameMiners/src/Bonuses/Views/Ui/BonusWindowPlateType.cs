/*
 * Inspector pair linking a plate object to the offer id it shows for.
 */
using System;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses.Views.Ui
{
    [Serializable]
    public class BonusWindowPlateType
    {
        public string Type;
        public GameObject GameObject;
    }
}
