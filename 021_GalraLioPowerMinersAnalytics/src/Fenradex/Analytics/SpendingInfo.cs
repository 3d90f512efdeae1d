namespace Fenradex.Analytics
{
    /// <summary>
    /// What a purchase bought: the item's type and id.
    /// </summary>
    public sealed class SpendingInfo
    {
        public string ItemType { get; }

        public string ItemId { get; }

        public SpendingInfo(string itemType, string itemId)
        {
            ItemType = itemType;
            ItemId = itemId;
        }

        public override string ToString()
        {
            return $"{ItemType}:{ItemId}";
        }
    }
}
