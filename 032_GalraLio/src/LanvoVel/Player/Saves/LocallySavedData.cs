/*
 * Data holder for the local player's identifier string, marked with the project's Implements
 * attribute.
 */
using Newtonsoft.Json;
using LanvoVel.Shared.Strange;
using LanvoVel.Shared.Utils;
using UnityEngine;
using Random = UnityEngine.Random;

namespace LanvoVel.Player.Saves
{
    [Implements]
    public class LocallySavedData 
    {
        public string LocalPlayerGuid { get; set; }
    }
}
