using strange.extensions.injector.api;

namespace LanvoVel.FrameClient.Frame.Networking
{
    /// <summary>
    /// The game server's API; ServerApi is its only implementation.
    /// </summary>
    [ImplementedBy(typeof(ServerApi))]
    public interface IServerApi
    {
    }
}
