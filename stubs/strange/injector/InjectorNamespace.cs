// Working replacement for StrangeIoC: the namespace strange.extensions.injector, which the game imports
// (Shop.cs, CurrencyExchanger.cs); the injector's types live in .api and .impl.
namespace strange.extensions.injector
{
    /// <summary>Names the StrangeIoC injector extension (the root namespace the game imports).</summary>
    public static class InjectorExtension
    {
        public const string Name = "injector";
    }
}
