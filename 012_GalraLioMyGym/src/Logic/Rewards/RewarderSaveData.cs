/*
 * Stores Rewarder's pending rewards by id under the Rewarder save name, starting as an empty
 * dictionary.
 */
using System.Collections.Generic;
using GalraLio.MyGym.Logic.Rewards.Data;
using GalraLio.Shared.Saves.Data.Components;
using UnityEngine;

namespace GalraLio.MyGym.Logic.Rewards {
	[SaveComponent("Rewarder")]
    public sealed class RewarderSaveData : IComponentSave {
		public Dictionary<string, RewardData> DelayRewards = new Dictionary<string, RewardData>();
    }
}
