/*
 * Replaces the town shown under this transform on each TownLoaded signal. It destroys the previous
 * instance and instantiates the prefab for the loaded town as a child.
 */
using strange.extensions.mediation.impl;
using GalraLio.PowerMiners.Game.Towns.Logic;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Towns.Views
{
    public class TownParentView : View
    {
        private GameObject current;

        [Inject] public TownLoaded TownLoaded { get; set;}
        [Inject] public ITownResourcesProvider TownResourcesProvider { get; set; }

        protected override void Start()
        {
            base.Start();
            
            TownLoaded.AddListener(OnTownLoaded);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            TownLoaded?.RemoveListener(OnTownLoaded);
        }

        private async void OnTownLoaded(Town town)
        {
            if (current)
            {
                // The old town is destroyed before the new prefab is awaited, so nothing is shown
                // while it loads.
                Destroy(current);
            }

            current = Instantiate(await TownResourcesProvider.GetTownPrefab(town), transform);
        }
    }
}
