/*
 * Connects town signals to the detail panel: the panel starts hidden, a BuildingTapped signal
 * shows it for that building, and a TownLoaded signal hides it.
 */
namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows
{
    using JetBrains.Annotations;
    using Logic;
    using UnityEngine;

    public class BuildingDetailsView : strange.extensions.mediation.impl.View
    {
        [SerializeField, EditorAssigned] private BuildingDetailsPanel panel;

        [Inject] public BuildingTapped BuildingTapped { get; set; }
        [Inject] public TownLoaded TownLoaded { get; set; }

        protected override void Start()
        {
            base.Start();
            
            // Deactivated at start, so the first Show takes the fade-in path.
            panel.gameObject.SetActive(false);
            BuildingTapped.AddListener(OnBuildingTapped);
            TownLoaded.AddListener(OnTownLoaded);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Null-conditional so destruction before injection doesn't throw.
            BuildingTapped?.RemoveListener(OnBuildingTapped);
            TownLoaded?.RemoveListener(OnTownLoaded);
        }

        private void OnTownLoaded(Town town)
        {
            panel.Hide();
        }

        private void OnBuildingTapped(Building building)
        {
            Debug.Log("tapped " + building.Id);
            panel.Show(building);
        }
    }
}
