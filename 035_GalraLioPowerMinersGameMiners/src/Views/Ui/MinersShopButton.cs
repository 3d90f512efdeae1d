/*
 * Opens the miners shop window on the main UI root each time the attached button is clicked;
 * RequireComponent ensures the Button that GetComponent fetches is present.
 */
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using LanvoVel.Shared.Ui;
using UnityEngine;
using UnityEngine.UI;
using View = strange.extensions.mediation.impl.View;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui {
    [RequireComponent(typeof(Button))]
    public class MinersShopButton : View {
        [Inject]
        public UiBuilder UiBuilder { get; set; }


        protected override void Start() {
            base.Start();

            GetComponent<Button>().onClick.AddListener(() => {
                UiBuilder.CreateWindow<MinersShopWindow>(UiRootType.MAIN_UI);
            });
        }
    }
}
