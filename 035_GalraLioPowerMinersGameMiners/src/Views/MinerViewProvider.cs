/*
 * Creates and tracks miner views, drag placeholders and pooled portraits. Instantiated views and
 * placeholders go into lists, so GetView and GetPlaceholder can find them by miner.
 * MinerView.Remove calls UnregisterView, and Unregister removes a placeholder. When MineSwitched
 * fires, every tracked object still alive is destroyed, the portrait pool is emptied and both
 * lists are cleared.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using GalraLio.Shared.Extensions;
using GalraLio.Shared.Pooling;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Views
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    internal class MinerViewProvider : IMinerViewProvider
    {
        private const int MinerPortraitPoolWidthSize = 5;

        private readonly List<MinerView> views = new List<MinerView>();
        private readonly List<MinerViewPlaceholder> placeholders = new List<MinerViewPlaceholder>();
        
        [Inject]
        public LazyInject<MinersPrefabsProvider> MinersPrefabsProvider { get; set; }

        [Inject]
        public MineSwitched MineSwitched { get; set; }
        
        private ComponentPool<MinerPortrait> minerPortraitPool;

        /// <summary>
        /// Created on first use under the prefabs provider's transform, because that provider is
        /// lazily injected and only resolved here.
        /// </summary>
        private ComponentPool<MinerPortrait> MinerPortraitPool => minerPortraitPool ?? (minerPortraitPool = new ComponentPool<MinerPortrait>(MinersPrefabsProvider.Value.gameObject.transform, MinerPortraitPoolWidthSize));
        
        [PostConstruct]
        public void Init()
        {
            // Runs after injection, so MineSwitched is already set.
            MineSwitched.AddListener(OnMineSwitched);    
        }

        private void OnMineSwitched(Mine mine)
        {
            foreach (var view in views)
            {
                // The Unity null check skips views whose objects are already destroyed but still
                // listed.
                if(view) Object.Destroy(view.gameObject);
            }

            foreach (var view in placeholders)
            {
                if(view) Object.Destroy(view.gameObject);
            }
            
            MinerPortraitPool.ClearAll();
            
            views.Clear();
            placeholders.Clear();
        }

        public MinerView SpawnMiner(Miner miner, Transform parent)
        {
            // The prefab is chosen per miner by the prefabs provider, and Init binds the view
            // before its Start loads the portrait.
            var view = Object.Instantiate(MinersPrefabsProvider.Value.GetMinerPrefab(miner), parent);
            view.Init(miner);

            views.Add(view);

            return view;
        }

        public void UnregisterView(MinerView view)
        {
            views.Remove(view);
        }
        
        public void Unregister(MinerViewPlaceholder minerViewPlaceholder)
        {
            placeholders.Remove(minerViewPlaceholder);
        }

        public MinerView GetView(Miner miner)
        {
            // Returns null when no tracked view belongs to the miner.
            return views.FirstOrDefault(view => view.Miner == miner);
        }

        public MinerViewPlaceholder CreateMinerPlaceholder(Miner miner, Transform parent)
        {
            var provider = MinersPrefabsProvider.Value;
            var view = Object.Instantiate(provider.MinerPlaceholderPrefab, parent);
            // The placeholder receives the portrait for the miner's level and the index of the
            // miner's mine.
            view.InitWith(provider.GetMinerPortrait(miner.Level, miner.Cell.Mine.Index), miner);
            
            placeholders.Add(view);

            return view;
        }

        public MinerViewPlaceholder GetPlaceholder(Miner miner)
        {
            return placeholders.FirstOrDefault(placeholder => placeholder.Miner == miner);
        }

        public MinerPortrait SpawnPortrait(string id, Transform parent = null)
        {
            // Portraits are pooled by id, and the prefab comes from the prefabs provider for that
            // id.
            return MinerPortraitPool.Spawn(MinersPrefabsProvider.Value.GetMinerPortrait(id), id, parent);
        }

        public void DespawnPortrait(MinerPortrait prefab, string id)
        {
            MinerPortraitPool.Despawn(prefab, id);
        }
    }
}
