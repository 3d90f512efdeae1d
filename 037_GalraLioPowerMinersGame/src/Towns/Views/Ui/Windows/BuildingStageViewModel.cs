/*
 * Bindable data for one stage of a building: its stage number, the level it needs, whether it has
 * been reached, and its image. The public constructor copies the stage and level from a
 * BuildingStage, sets IsBuilt from the building's current stage, and starts an asynchronous image
 * load that replaces the NullImage placeholder once the provider returns. Default gives stage 1 at
 * level 1 with no building. Every setter raises PropertyChanged only when the value actually
 * changes.
 */
using System;
using System.ComponentModel;
using JetBrains.Annotations;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.PowerMiners.Game.Towns.Views;
using GalraLio.Shared.Utils;
using GalraLio.Shared.Views.Ui;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows
{
    [Binding]
    public class BuildingStageViewModel : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes the PropertyChanged event for a particular property.
        /// <param name="propertyName">The name of the property that changed.</param>
        /// </summary>
        [NotifyPropertyChangedInvocator]
        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        [Binding]
        public int Stage
        {
            get { return stage; }
            set
            {
                if (stage == value) return;
                stage = value;
                OnPropertyChanged(nameof(Stage));
            }
        }

        [Binding]
        public int Level
        {
            get { return level; }
            set
            {
                if (level == value) return;
                level = value;
                OnPropertyChanged(nameof(Level));
            }
        }

        [Binding]
        public bool IsBuilt
        {
            get { return isBuilt; }
            set
            {
                if (isBuilt == value) return;
                isBuilt = value;
                OnPropertyChanged(nameof(IsBuilt));
            }
        }

        [Binding]
        public Sprite Image
        {
            get { return image; }
            private set
            {
                if (Equals(image, value)) return;
                image = value;
                OnPropertyChanged(nameof(Image));
            }
        }

        private int stage;
        private int level;
        private bool isBuilt;
        private Sprite image = Icons.NullImage;
        private Building building;

        public BuildingStageViewModel(Building building, BuildingStage stage, IBuildingImageProvider provider)
        {
            Stage = stage.Stage;
            Level = stage.Level;
            Building = building;
            // Compares against the Stage just assigned; for example, with the building at stage 2,
            // the models for stages 1 and 2 are built and stage 3 is not.
            IsBuilt = building.CurrentStage.Stage >= Stage;

            LoadImage(provider);
        }

        /// <summary>
        /// Used only by Default; the building stays null, IsBuilt stays false and the image stays
        /// NullImage.
        /// </summary>
        private BuildingStageViewModel()
        {
            Stage = 1;
            Level = 1;
        }

        /// <summary>
        /// Image is set when the provider's task completes, which can be after the constructor has
        /// returned, and binders then receive a PropertyChanged for Image.
        /// </summary>
        private async void LoadImage(IBuildingImageProvider provider)
        {
            Image = await provider.GetImageFor(Building, Stage);
        }

        /// <summary>
        /// Each read builds a new instance, and this class does not override Equals, so two reads
        /// are never equal to each other.
        /// </summary>
        public static BuildingStageViewModel Default => new BuildingStageViewModel();

        /// <summary>
        /// Private and not marked for binding; its setter raises a notification that no binding of
        /// this class reads.
        /// </summary>
        private Building Building
        {
            get { return building; }
            set
            {
                if (Equals(building, value)) return;
                building = value;
                OnPropertyChanged(nameof(Building));
            }
        }
    }
}
