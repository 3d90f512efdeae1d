/*
 * Shows a miner portrait chosen either by explicit miner id or by level and mine number, both
 * bindable through UnityWeld. A request that arrives before injection has set MinerViewProvider is
 * remembered through updateOnStart and replayed in Start. Each reload despawns the previous
 * portrait through the provider, spawns a new one under this transform, and applies name, level
 * and the shadow settings.
 */
using JetBrains.Annotations;
using GalraLio.PowerMiners.Game.Miners.Collections;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Views
{
    [UnityWeld.Binding.Binding]
    public class MinerPortraitSwitcher : strange.extensions.mediation.impl.View
    {
        [SerializeField, Header("Shadow"), EditorAssigned]
        private bool isShadow;
        [SerializeField, EditorAssigned] private Color shadowColor;
        [SerializeField, EditorAssigned] private bool hideNumber;
        [Inject] public IMinerViewProvider MinerViewProvider { get; set; }
        [Inject] public IMinersCollection Collection { get; set; }

        private int currentLevel;
        private bool updateOnStart;

        private string currentId;

        public MinerPortrait Portrait { get; private set; }
        /// <summary>
        /// Defaults to mine 1. Changing CurrentMine only stores the value, and the next Level
        /// change or Start reload picks it up.
        /// </summary>
        private int currentMine = 1;

        public void LoadPortraitForLevel(int level, int mine)
        {
            currentLevel = level;
            currentMine = mine;
            // Injection has not happened yet, so the stored level and mine are used when Start
            // calls LoadPortrait.
            if (MinerViewProvider == null)
            {
                updateOnStart = true;
                return;
            }

            var id = Collection.GetMinerId(mine, level);
            LoadPortraitById(id, level);
        }

        private void LoadPortraitById(string id, int level)
        {
            if (MinerViewProvider == null)
            {
                updateOnStart = true;
                return;
            }

            // The previous portrait is handed back to the provider under its own Id before the
            // replacement is spawned.
            if (Portrait != null)
            {
                MinerViewProvider.DespawnPortrait(Portrait, Portrait.Id);
            }

            Portrait = MinerViewProvider.SpawnPortrait(id, transform);
            Portrait.Name = Collection.GetMinerName(id);
            Portrait.Level = level;
            if (isShadow)
            {
                Portrait.SwitchToShadow();
                Portrait.UpdateShadow(shadowColor, hideNumber);
            }
            else
            {
                // The non-shadow branch sets the color to white and shows the number explicitly,
                // instead of relying on whatever state the spawned portrait has.
                Portrait.SwitchFromShadow();
                Portrait.UpdateShadow(Color.white, false);
            }
        }

        protected override void Start()
        {
            base.Start();
            if (updateOnStart)
            {
                LoadPortrait();
            }
        }

        [UnityWeld.Binding.Binding]
        public int Level
        {
            get => currentLevel;
            set
            {
                currentLevel = value;
                LoadPortrait();
            }
        }

        private void LoadPortrait()
        {
            // An explicitly bound id takes precedence over the level and mine lookup.
            if (currentId != null)
            {
                LoadPortraitById(currentId, currentLevel);
            }
            else
            {
                LoadPortraitForLevel(currentLevel, currentMine);
            }
        }

        [UnityWeld.Binding.Binding]
        public string CurrentId
        {
            get => currentId;
            set
            {
                currentId = value;
                LoadPortraitById(currentId, currentLevel);
            }
        }

        [UnityWeld.Binding.Binding]
        public int CurrentMine
        {
            get => currentMine;
            set => currentMine = value;
        }
    }
}
