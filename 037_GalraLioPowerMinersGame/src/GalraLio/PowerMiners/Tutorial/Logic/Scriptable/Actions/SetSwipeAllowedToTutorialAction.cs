/*
 * A tutorial action that finds the scene's GameCarouselLocker when it runs and sets carousel
 * swiping to the value fixed at construction.
 */
using System.Threading.Tasks;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable;
using UnityEngine;

namespace GalraLio.PowerMiners.Tutorial.Logic.Scriptable.Actions
{
    public class SetSwipeAllowedToTutorialAction : ScriptableTutorialAction
    {
        private readonly bool value;
        private GameCarouselLocker locker;

        public SetSwipeAllowedToTutorialAction(bool value)
        {
            this.value = value;
        }

        protected override async Task ExecuteInternal()
        {
            // The locker is looked up at each run, so it only has to exist when the step executes.
            locker = Object.FindObjectOfType<GameCarouselLocker>();
            locker.SetSwipeAllowedTo(value);
        }
    }
}
