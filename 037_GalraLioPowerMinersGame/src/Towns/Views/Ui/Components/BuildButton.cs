/*
 * A button that opens the town shop window with default options when clicked. The click listener
 * is attached in Start, after the injected UiBuilder is available.
 */
using JetBrains.Annotations;
using GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows;
using LanvoVel.Shared.Ui;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Components
{
    [RequireComponent(typeof(Button))]
    public class BuildButton : strange.extensions.mediation.impl.View
    {
        [NotNull,Inject]
        public UiBuilder UiBuilder { get; set; }
        
        protected override void Start()
        {
            base.Start();
            GetComponent<Button>().onClick.AddListener((() =>
            {
                UiBuilder.CreateWindowWithOptions<TownShopWindow>(new TownShopWindowOptions());
            }));
        }
    }
}
