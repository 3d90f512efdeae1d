namespace GalraLio.Core.Shop.Store
{
    /// <summary>
    /// Parts of the in-app product ids. The ids are the same in both stores, so the store
    /// postfixes are empty.
    /// </summary>
    public static class CommonStoreItemId
    {
        public const string Prefix = "com.galralio.powerminers.";
        public const string GooglePostfix = "";
        public const string ApplePostfix = "";
    }
}
