// Stand-in for the phone platform SDK's billing: every purchase is refused as unpaid unless a test has switched payment on.
using System;

namespace Mobage.Unity.Api
{
	public enum TransactionResult { Success, Cancel, Error }

	public delegate void OnTransactionComplete(TransactionResult result, string transactionId);

	public static class Bank
	{
		// Set only by a test's own code, never by the game or the player.
		public static bool PaysInTests;

		// Asks the player to pay price coins for itemId; the answer comes back at once.
		public static void Debit(string itemId, string itemName, int price, OnTransactionComplete callback)
		{
			TransactionResult result;
			string transactionId = null;
			if (Session.userId == null) {
				result = TransactionResult.Error;
			} else if (PaysInTests) {
				result = TransactionResult.Success;
				transactionId = Guid.NewGuid().ToString("N");
			} else {
				result = TransactionResult.Cancel;
			}
			Console.WriteLine("[Mobage] purchase " + itemId + " (" + itemName + ") for " + price + " coins: " + result);
			if (callback != null) callback(result, transactionId);
		}
	}
}
