namespace LanvoVel.Shared.Networking.Tcp
{
    /// <summary>
    /// Base of the commands the server sends unasked, as decoded by an IMessageEncoder.
    /// </summary>
    public abstract class ServerCommand
    {
    }
}
