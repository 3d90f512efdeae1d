namespace GalraLio.PowerMiners.Game.Bonuses.General.Tags
{
    /// <summary>
    /// A mark on a bonus; tags with the same name are equal.
    /// </summary>
    public class BonusTag
    {
        public string Name { get; }

        public BonusTag(string name)
        {
            Name = name;
        }

        public override bool Equals(object obj) => obj is BonusTag tag && tag.Name == Name;

        public override int GetHashCode() => Name?.GetHashCode() ?? 0;

        public override string ToString() => Name;
    }
}
