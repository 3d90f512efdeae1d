/*
 * Command whose Execute has an empty body, so running it has no effect.
 */
using strange.extensions.command.impl;

namespace GalraLio.PowerMiners.Game.Flow
{
    public class TryShowFbLoginPromptCommand : Command
    {
        public override void Execute()
        { }
    }
}
