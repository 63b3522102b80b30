// Stand-in for the Android Native plug-in's in-app billing (not the real store): products, purchases paid only when the host marks them, answers on a later frame.
using System.Collections.Generic;
using UnityEngine;

public class GoogleProductTemplate {
	public string SKU;
	/// <summary>The local store knows no titles, descriptions or prices: they stay empty.</summary>
	public string title = "", description = "", price = "";
}

public class GooglePurchaseTemplate {
	public string SKU, orderId, token;
	public long time;
}

/// <summary>The answer of a billing call: response 0 is success (Google's billing response codes).</summary>
public class BillingResult {
	public const int OK = 0, USER_CANCELED = 1, BILLING_UNAVAILABLE = 3, ITEM_ALREADY_OWNED = 7, ITEM_NOT_OWNED = 8;
	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;
	public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null) { this.response = response; this.message = message; this.purchase = purchase; }
	public bool isSuccess { get { return response == OK; } }
}

public class AndroidInventory {
	public List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
	public List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();
	public bool IsProductPurchased(string sku) { return purchases.Exists(p => p.SKU == sku); }
}

public class AndroidInAppPurchaseManager : Singletone<AndroidInAppPurchaseManager> {
	public List<string> skus = new List<string>();
	public AndroidInventory inventory = new AndroidInventory();
	public bool storeLoaded;
	/// <summary>Payments made by the user per SKU and not yet used by a purchase.</summary>
	public Dictionary<string, int> payments = new Dictionary<string, int>();
	int orders;

	/// <summary>Host call: the user pays for the next purchase of this SKU.</summary>
	public static void MarkPaid(string sku) {
		int n;
		instance.payments.TryGetValue(sku, out n);
		instance.payments[sku] = n + 1;
	}

	public void addProduct(string sku) { if (!skus.Contains(sku)) skus.Add(sku); }

	public void loadStore(string base64EncodedPublicKey) {
		Later(() => { storeLoaded = true; dispatch("on_billing_setup_finished", new BillingResult(BillingResult.OK, "Setup successful.")); });
	}

	public void retrieveProducDetails() {
		Later(() => {
			if (!storeLoaded) { dispatch("on_retrieve_produc_finished", NotSetUp()); return; }
			foreach (var sku in skus)
				if (!inventory.products.Exists(p => p.SKU == sku)) inventory.products.Add(new GoogleProductTemplate { SKU = sku });
			dispatch("on_retrieve_produc_finished", new BillingResult(BillingResult.OK, "Inventory refresh successful."));
		});
	}

	public void purchase(string sku) {
		Later(() => {
			int paid;
			payments.TryGetValue(sku, out paid);
			BillingResult result;
			if (!storeLoaded) result = NotSetUp();
			else if (inventory.IsProductPurchased(sku)) result = new BillingResult(BillingResult.ITEM_ALREADY_OWNED, "Item already owned: " + sku);
			else if (paid == 0) result = new BillingResult(BillingResult.USER_CANCELED, "User did not pay for " + sku);
			else {
				payments[sku] = paid - 1;
				orders++;
				var p = new GooglePurchaseTemplate { SKU = sku, orderId = "local." + orders, token = sku + "." + orders, time = (long)(Time.realtimeSinceStartup * 1000) };
				inventory.purchases.Add(p);
				result = new BillingResult(BillingResult.OK, "Success", p);
			}
			dispatch("on_product_purchased", result);
		});
	}

	public void consume(string sku) {
		Later(() => {
			var p = inventory.purchases.Find(x => x.SKU == sku);
			BillingResult result;
			if (!storeLoaded) result = NotSetUp();
			else if (p == null) result = new BillingResult(BillingResult.ITEM_NOT_OWNED, "Item not owned: " + sku);
			else { inventory.purchases.Remove(p); result = new BillingResult(BillingResult.OK, "Successful consume of sku " + sku, p); }
			dispatch("on_product_consumed", result);
		});
	}

	static BillingResult NotSetUp() { return new BillingResult(BillingResult.BILLING_UNAVAILABLE, "Billing is not set up"); }
}
