/*
 * Declares the Strange IoC signal types used by the miner views and their handlers. Each is an
 * empty Signal subclass whose type arguments fix the payload; for example, MinerDragStarted
 * carries the miner and the pointer's world point, and MinerMovedToCell the miner and its old
 * cell.
 */
using strange.extensions.signal.impl;
using GalraLio.Core.Shop;
using UnityEngine;
using UnityEngine.EventSystems;
using GalraLio.Shared.Drags;

namespace GalraLio.PowerMiners.Game.Miners.Views
{
    public class TryMoveMiner : Signal<Miner, PointerEventData> { }
    public class MinerDragStarted : Signal<Miner, Vector3> { }
    public class TryMoveMinerToCell : Signal<Miner, MineCell> { }
    public class ResetMinersMovement : Signal<Miner> { }
    public class MoveMinerToCell : Signal<Miner, MineCell> { }
    public class MinerMovedToCell : Signal<Miner, MineCell> { }
    public class MinersSwapped : Signal<Miner, Miner> { }
    public class MinersMerging : Signal<Miner, Miner> { }
    public class MinersMerged : Signal<Miner, Miner, bool> { }
    public class MinerReceived : Signal<int, string, BuyShopItemInfo> { }
    public class MinerRecycled : Signal<Miner> { }
    public class NewMinerUnlocked : Signal<Miner> { }
}
