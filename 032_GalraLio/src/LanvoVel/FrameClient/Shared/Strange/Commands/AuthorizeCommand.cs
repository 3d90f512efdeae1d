/*
 * Command with an injected server API and session data; Execute retains and releases at once, so
 * it finishes within the same call without using either.
 */
using LanvoVel.FrameClient.Frame.Networking;
using LanvoVel.Player.Saves;
using strange.extensions.command.impl;

namespace LanvoVel.FrameClient.Shared.Strange.Commands
{
    public class AuthorizeCommand : Command
    {
        [Inject]
        public IServerApi ServerApi { get; set; }

        [Inject]
        public SessionData SessionData { get; set; }
        
        public override void Execute()
        {
            Retain();
            Release();
        }
    }
}
