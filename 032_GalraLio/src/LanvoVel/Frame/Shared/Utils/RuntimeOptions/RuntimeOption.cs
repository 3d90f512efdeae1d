namespace LanvoVel.Frame.Shared.Utils.RuntimeOptions
{
    /// <summary>
    /// One option the application was started with, as a name and its value ("true" for a bare
    /// flag).
    /// </summary>
    public class RuntimeOption
    {
        public RuntimeOption(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public string Value { get; }

        public override string ToString() => $"{Name}={Value}";
    }
}
