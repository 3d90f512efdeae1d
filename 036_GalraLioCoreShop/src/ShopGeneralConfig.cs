namespace GalraLio.Core.Shop
{
    public class ShopGeneralConfig
    {
        /// <summary>
        /// The shop opens once mine 1 has merged a miner of this level.
        /// </summary>
        public int ShopUnlockLevel { get; set; }
    }
}
