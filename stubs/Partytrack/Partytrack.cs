// Stands in for the Partytrack SDK: prints the payment it is told of.
using UnityEngine;

public static class Partytrack
{
	public static void sendPayment(string itemName, int itemNum, string currency, double price)
	{
		Debug.Log("Partytrack: payment " + itemName + " x" + itemNum + " " + price + " " + currency);
	}
}
