/*
 * Marks whether a wallet transaction received or spent currency.
 */
namespace GalraLio.Core.Wallet
{
    public enum TransactionType
    {
        Received,
        Spend,
    }
}
