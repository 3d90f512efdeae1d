namespace GalraLio.PowerMiners.Game.Miners.Parameters
{
    /// <summary>
    /// Anything registered with the parameter provider to change parameters; the typed
    /// IGameParameterModifier&lt;T&gt; says which parameter it changes.
    /// </summary>
    public interface IGameParameterModifier
    {
    }
}
