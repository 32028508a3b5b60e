// Stands in for the Tapjoy SDK: a local currency balance (from 0) answered through Tapjoy's events;
// nothing earns currency: only a test's own `Tapjoy.TestBalance = n` (for tests only) sets the balance.
using System;
using UnityEngine;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static event Action<int> OnViewDidClose;
		public static event Action<string, int> OnGetCurrencyBalanceResponse;
		public static event Action<string> OnGetCurrencyBalanceResponseFailure;
		public static event Action<string, int> OnSpendCurrencyResponse;
		public static event Action<string> OnSpendCurrencyResponseFailure;

		const string CURRENCY = "Soul";
		static int balance_;
		static int userLevel_;

		/// <summary>For tests only: sets the currency balance, as offers completed on the wall would.</summary>
		public static int TestBalance { set { balance_ = value; } }

		public static void GetCurrencyBalance()
		{
			Debug.Log("Tapjoy: get currency balance -> " + balance_);
			OnGetCurrencyBalanceResponse?.Invoke(CURRENCY, balance_);
		}

		public static void SpendCurrency(int amount)
		{
			Debug.Log("Tapjoy: spend " + amount + " of " + balance_);
			if (amount > balance_)
			{
				OnSpendCurrencyResponseFailure?.Invoke("Balance too low");
				return;
			}
			balance_ -= amount;
			OnSpendCurrencyResponse?.Invoke(CURRENCY, balance_);
		}

		public static void ShowOffers()
		{
			Debug.Log("Tapjoy: show offers, then close the offer wall");
			OnViewDidClose?.Invoke(0);
		}

		public static void SetUserLevel(int level)
		{
			userLevel_ = level;
			Debug.Log("Tapjoy: user level " + userLevel_);
		}
	}
}
