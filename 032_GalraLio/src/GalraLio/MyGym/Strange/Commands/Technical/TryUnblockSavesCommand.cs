/*
 * Re-enables saving for the InitialState context and then requests a session data save.
 */
using strange.extensions.command.impl;
using GalraLio.MyGym.Logic.Core.Saves;
using LanvoVel.Player.Saves;

namespace GalraLio.MyGym.Strange.Commands.Technical
{
    public class TryUnblockSavesCommand : Command
    {
        [Inject]
        public LocallySavedData LocallySavedData { get; set; }

        [Inject]
        public SaveRequested SaveRequested { get; set; }
        
        [Inject]
        public ChangeSaveBehaviour ChangeSaveBehaviour { get; set; }
        
        public override void Execute()
        {
            ChangeSaveBehaviour.Dispatch(SaveBehaviour.EnableSaving, SaveBlockingContext.InitialState);
            // Dispatched after the behaviour change, so the save request follows saving being
            // enabled for this context.
            SaveRequested.Dispatch(SaveType.SessionDataSave);
        }
        
    }
}
