namespace GalraLio.PowerMiners.Game.Miners.Parameters
{
    /// <summary>
    /// Central source of game parameters; registered modifiers adjust the values returned by Get.
    /// </summary>
    public interface IGameParameterProvider
    {
        T Get<T>() where T : GameParameter, new();
        void RegisterModifier(IGameParameterModifier modifier);
        void UnregisterModifier(IGameParameterModifier modifier);
    }

    /// <summary>
    /// Typed modifier that changes one kind of modifiable parameter when applied.
    /// </summary>
    public interface IGameParameterModifier<T> : IGameParameterModifier
        where T : ModifiableGameParameter<T>
    {
        void ApplyTo(T parameter);
    }
}
