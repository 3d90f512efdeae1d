/*
 * Plays audio for miner events. After injection, Prepare subscribes to the merge, unlock, spawn
 * and move signals, and each handler passes a clip from MinerSoundsView to the shared Sounds
 * player. The theme and the mine and conveyor tap sounds are not tied to signals: other code calls
 * PlayTheme, OnMineTapped and OnConveyorTapped directly. MinerSoundsView only holds clips assigned
 * in the Unity inspector.
 */
using System.Collections.Generic;
using GalraLio.PowerMiners.Game.Miners.Crates;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.Shared.Sounds;
using LanvoVel.Shared.Utils;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Sounds
{
    public class MinerSounds : SoundsComponent<MinerSoundsView>
    {
        [Inject]
        public MinersMerging MinersMerging { get; set; }

        [Inject]
        public MinerSpawned MinerSpawned { get; set; }

        [Inject]
        public MinerMovedToCell MinerMovedToCell { get; set; }

        [Inject]
        public NewMinerUnlocked MinerUnlocked { get; set; }

        public void PlayTheme()
        {
            Sounds.PlayTheme(View.Theme);
        }

        [PostConstruct]
        public void Prepare()
        {
            MinersMerging.AddListener(OnMinersMerged);
            MinerUnlocked.AddListener(OnMinerUnlocked);

            // A spawn without a crate returns without sound. A crate spawn plays one clip picked
            // at random from the MinerSpawned list.
            MinerSpawned.AddListener((crate, miner) =>
                                     {
                                         if (crate is null)
                                         {
                                             return;
                                         }

                                         Sounds.PlaySound(View.MinerSpawned.RandomElement());
                                     });

            // Every move to a cell plays the same clip, whatever the miner or the cell.
            MinerMovedToCell.AddListener((miner, cell) =>
                                         {
                                             Sounds.PlaySound(View.MinerMovedToCell);
                                         });
        }

        void OnMinerUnlocked(Miner b)
        {
            Sounds.PlaySound(View.MinerUnlocked);
        }

        void OnMinersMerged(Miner arg1, Miner arg2)
        {
            Sounds.PlaySound(View.MinerMerged);
        }

        public void OnMineTapped()
        {
            Sounds.PlaySound(View.MineTapped);
        }

        public void OnConveyorTapped()
        {
            Sounds.PlaySound(View.ConveyorTapped);
        }
    }

    public class MinerSoundsView : MonoBehaviour
    {
        public AudioClip Theme;

        [Header("Sounds")]
        public AudioClip MinerMerged;

        public AudioClip MinerMovedToCell;

        public AudioClip MineTapped;

        public AudioClip ConveyorTapped;

        /// <summary>
        /// This is a list rather than a single clip, so that crate spawns can vary.
        /// </summary>
        public List<AudioClip> MinerSpawned;

        public AudioClip MinerUnlocked;
    }
}
