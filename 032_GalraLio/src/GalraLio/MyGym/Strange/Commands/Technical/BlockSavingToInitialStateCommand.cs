/*
 * Dispatches a request to block saving under the InitialState context; TryUnblockSavesCommand
 * lifts the block for that same context.
 */
using strange.extensions.command.impl;
using GalraLio.MyGym.Logic.Core.Saves;

namespace GalraLio.MyGym.Strange.Commands.Technical
{
    public class BlockSavingToInitialStateCommand : Command
    {
        [Inject]
        public ChangeSaveBehaviour ChangeSaveBehaviour { get; set; }
        
        public override void Execute()
        {
            ChangeSaveBehaviour.Dispatch(SaveBehaviour.BlockSaving, SaveBlockingContext.InitialState);
        }
    }
}
