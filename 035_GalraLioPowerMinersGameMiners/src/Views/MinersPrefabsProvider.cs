/*
 * Holds the prefab references set up in the inspector (crate views by type, the miner view, miner
 * portraits, the placeholder and the crate spawner) and hands them out on request. Awake checks
 * that every portrait has a non-empty, unique Id, so the id lookups below find at most one match.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio.PowerMiners.Game.Miners.Collections;
using GalraLio.PowerMiners.Game.Miners.Crates;
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Components;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Views
{
    public class MinersPrefabsProvider : InjectableView<MinersPrefabsProvider>
    {
        [Serializable]
        public class TypedCrate
        {
            public CrateType Type;
            public CrateView Prefab;
        }

        [SerializeField]
        private List<TypedCrate> crates;

        [SerializeField]
        private MinerView minerView;

        [SerializeField]
        private List<MinerPortrait> portraits;

        [SerializeField]
        private MinerViewPlaceholder placeholder;
        
        [SerializeField]
        private CrateSpawner crateSpawner;

        [Header("Effects")]
        public ResourceIncomePopUp ResourceIncomePopUp;

        [Inject] public IMinersCollection MinersCollection { get; set; }

        public MinerViewPlaceholder MinerPlaceholderPrefab => placeholder;

        protected override void Awake()
        {
            base.Awake();

            // Both checks throw, so a misconfigured list fails at Awake rather than at lookup
            // time.
            if (portraits.Any(portrait => string.IsNullOrEmpty(portrait.Id)))
            {
                throw new Exception("Wrong MinerPortrait: empty Id");
            }

            var ids = new List<string>();
            foreach (var portrait in portraits)
            {
                if (ids.Contains(portrait.Id))
                {
                    throw new Exception($"Duplicate MinerId: {portrait.Id}");
                } 
                
                ids.Add(portrait.Id);
            }
        }

        public CrateView GetCratePrefab (Crate crate)
        {
            // The first entry whose Type matches wins. A missing type throws rather than returning
            // null.
            var typedCrate = crates.FirstOrDefault(tuple => tuple.Type == crate.Type);

            if (typedCrate == null)
            {
                throw new Exception($"No prefab found for crate of type {crate.Type}");
            }

            return typedCrate.Prefab;
        }

        public MinerView GetMinerPrefab(Miner miner)
        {
            // The miner argument is not used, and every miner shares the single minerView prefab.
            return minerView;
        }

        public CrateSpawner GetCrateSpawnerPrefab()
        {
            return crateSpawner;
        }

        public MinerPortrait GetMinerPortrait(int level, int mine)
        {
            // The collection takes the mine first and then the level, the reverse of this method's
            // parameters.
            return GetMinerPortrait(MinersCollection.GetMinerId(mine, level));
        }
        
        public MinerPortrait GetMinerPortrait(string id)
        {
            // Unknown ids fall back to the first portrait. With an empty list, that index throws.
            return portraits.FirstOrDefault(miner => miner.Id == id) ?? portraits[0];
        }
    }
}
