/*
 * Restores the default cell chooser at step end, undoing an override an earlier step left active.
 */
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable;

namespace GalraLio.PowerMiners.Game.Miners.Tutorial.Actions
{
    public class ResetCellChooserTutorialAction : ScriptableTutorialAction
    {
        [Inject]
        public ICellChooser Chooser { get; set; }

        public override void OnStepEnd()
        {
            Chooser.ResetToDefault();
        }
    }
}
