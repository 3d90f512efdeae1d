/*
 * On each TownLoaded signal, replaces the mine object under this transform with the town's prefab
 * and gives every MineCellView the town's cell image. The cells are collected once in Start, so
 * cells created later keep their old sprite. The previous mine is destroyed before the new prefab
 * loads, and the two loads are awaited one after the other.
 */
using System.Linq;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Towns.Logic;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Towns.Views {
    public class MineParentView : strange.extensions.mediation.impl.View {
        private GameObject current;
        private System.Collections.Generic.List<MineCellView> cells;
        
        [Inject]
        public TownLoaded TownLoaded { get; set; }
        
        [Inject]
        public ITownResourcesProvider TownResourcesProvider { get; set; }
        
        protected override void Start() {
            base.Start();
            cells = GameObject.FindObjectsOfType<MineCellView>().ToList();
            TownLoaded.AddListener(OnTownLoaded);
        }

        private async void OnTownLoaded(Town town) {
            if (current) {
                GameObject.Destroy(current);
            }
            
            current = Instantiate(
                    await TownResourcesProvider.GetMinePrefab(town),
                    transform
                );
            var cellSprite = await TownResourcesProvider.GetCellImage(town.Index);
            foreach (var cell in cells) {
                cell.UpdateCellImage(cellSprite);
            }
        }
    }
}
