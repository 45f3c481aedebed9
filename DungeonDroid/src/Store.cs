/*
 * Handles buying the full game: PurchaseNow starts the billing flow, the owning activity must pass
 * its OnActivityResult on to this class, and an Ok result for the purchase request code checks
 * ownership again. CheckPurchased sets GlobalSettings.Premium and raises PurchaseAvailiableChanged
 * once the item is owned; OnDestory releases the billing service.
 */
using System;
using Android.App;
using Android.Content;
using Android.Vending.Billing;
using Dungeon;

namespace DungeonUI
{
	/// <summary>
	/// The in-app purchase of the full game. Only a purchase the billing service confirms sets
	/// Premium.
	/// </summary>
	public class Store
	{
		const string Sku = "dungeon_premium";
		const int PurchaseRequestCode = 10001;

		Activity _activity;
		BillingService _billing;

		public event EventHandler PurchaseAvailiableChanged;

		public Store(Activity activity)
		{
			_activity = activity;
			_billing = new BillingService(activity);
			// An earlier purchase is honoured at once.
			CheckPurchased();
		}

		public bool PurchaseAvailiable
		{
			get { return _billing != null && _billing.IsBillingSupported && !GlobalSettings.Premium; }
		}

		public void PurchaseNow()
		{
			if (PurchaseAvailiable)
				_billing.LaunchPurchaseFlow(_activity, Sku, PurchaseRequestCode);
		}

		public void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			if (requestCode == PurchaseRequestCode && resultCode == Result.Ok)
				CheckPurchased();
		}

		public void OnDestory()
		{
			_billing.Dispose();
			_billing = null;
		}

		void CheckPurchased()
		{
			if (_billing == null || GlobalSettings.Premium || !_billing.IsPurchased(Sku))
				return;

			// Later checks return early once Premium is set, so the event fires only on the change
			// to premium.
			GlobalSettings.Premium = true;
			if (PurchaseAvailiableChanged != null)
				PurchaseAvailiableChanged(this, EventArgs.Empty);
		}
	}
}
