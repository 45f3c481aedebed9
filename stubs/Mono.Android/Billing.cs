// A stand-in for Google Play in-app billing, an outside service reached through the Android host.
// The game is on sale, but a purchase never completes here: only a test's own call
// (MarkPaidForTest) may mark an item paid, and that is kept in memory only.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Vending.Billing
{
    public class BillingService : Java.Lang.Object
    {
        static readonly HashSet<string> paid = new();
        public BillingService(Context context) { }

        /// <summary>Billing is available: the game can be bought.</summary>
        public bool IsBillingSupported => true;
        public bool IsPurchased(string sku) { lock (paid) return paid.Contains(sku); }

        /// <summary>Later, on the UI queue, the activity hears OnActivityResult(requestCode, ...):
        /// Canceled (the purchase does not complete), or Ok if a test marked the item paid.</summary>
        public void LaunchPurchaseFlow(Activity activity, string sku, int requestCode) =>
            new Handler().Post(() => activity.DeliverResult(requestCode, IsPurchased(sku) ? Result.Ok : Result.Canceled, null));

        /// <summary>For tests only.</summary>
        public static void MarkPaidForTest(string sku) { lock (paid) paid.Add(sku); }
        /// <summary>For tests only: nothing is paid.</summary>
        public static void ClearForTest() { lock (paid) paid.Clear(); }
    }
}
