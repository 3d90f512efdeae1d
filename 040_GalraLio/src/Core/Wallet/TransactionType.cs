/*
 * Direction of a transaction recorded in TransactionInfo; Account uses Received for Add and Spend
 * for Spend.
 */
namespace GalraLio.Core.Wallet {
	public enum TransactionType : byte {
		
		None,
		Received,
		Spend
	}
}
