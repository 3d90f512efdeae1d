namespace GalraLio.MyGym.Logic.Core.Saves
{
    /// <summary>
    /// Sent with a SaveBlockingContext through ChangeSaveBehaviour. The names differ by caller:
    /// Allow, EnableSaving, Save and Unblock lift the context's block; Block, BlockSaving and
    /// DoNotSave set it, and requests made meanwhile are written when the last block is lifted;
    /// Cancel sets it and also drops the requests still waiting.
    /// </summary>
    public enum SaveBehaviour
    {
        Allow = 0,
        EnableSaving = Allow,
        Save = Allow,
        Unblock = Allow,

        Block = 1,
        BlockSaving = Block,
        DoNotSave = Block,

        Cancel = 2
    }
}
