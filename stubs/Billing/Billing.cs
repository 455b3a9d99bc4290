// Stand-in for the store's billing service (used by BankMenu): every purchase answers unpaid;
// only a test's own call may set paid.
using UnityEngine;

public static class Billing {
	public static bool paid;

	public static bool Purchase(string product) {
		Debug.Log("Billing: " + product + (paid ? " paid" : " unpaid"));
		return paid;
	}
}
