/*
 * Sets up Android in-app billing and turns consumed purchases into in-game points. Start registers
 * the product SKUs and event listeners, then loads the store unless a runtime define disables
 * purchases. A successful billing setup requests product details. When those arrive, the static
 * init flag is set and any already owned products are consumed. A purchase becomes a consume
 * request, and points are added and saved only when the consume succeeds. GetLocalizedPrice serves
 * price labels from the loaded inventory.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using BelvaTo;

public class AppPurchaseManager : Singleton<AppPurchaseManager>
{       
    #region AppPurchaseManager implementation
    /// <summary>
    /// Each pack SKU pairs with the constant below it, the points that OnProcessingConsumeProduct
    /// adds on consumption.
    /// </summary>
    public const string ANDROID_SMALL_PACK = "bonus_tactic_small";
    public const int ANDROID_SMALL_PACK_BONUS = 2000;

    public const string ANDROID_MEDIUM_PACK = "bonus_tactic_medium";
    public const int ANDROID_MEDIUM_PACK_BONUS = 7000;

    public const string ANDROID_BIG_PACK = "bonus_tactic_big";
    public const int ANDROID_BIG_PACK_BONUS = 20000;

    public const string ANDROID_HUGE_PACK = "bonus_tactic_huge";
    public const int ANDROID_HUGE_PACK_BONUS = 300000;
        
    #endregion

    #region Android TESTS

    /// <summary>
    /// Test SKUs are registered with the real ones, but the consume switch has no case for them, so
    /// they add no points.
    /// </summary>
    public const string ANDROID_TEST_PURCHASED = "android.test.purchased";
	public const string ANDROID_TEST_CANCELED = "android.test.canceled";
	public const string ANDROID_TEST_REFUNDED = "android.test.refunded";
	public const string ANDROID_TEST_ITEM_UNAVALIABLE = "android.test.item_unavailable";

	#endregion
	
	public static readonly string base64EncodedPublicKey = "YOUR_BASE64_ENCODED_PUBLIC_KEY";

	/// <summary>
	/// Static, so it is shared by every instance; it is set true only after product details load
	/// and is never reset here.
	/// </summary>
	private static bool _isInited = false;

    new static public AppPurchaseManager Instance
    {
        get { return (AppPurchaseManager)mInstance; }
        set { mInstance = value; }
    }
							
	//--------------------------------------
	// PRIVATE METHODS
	//--------------------------------------

	void Start() 
	{
		// With purchases disabled the store never loads, isInited stays false and
		// GetLocalizedPrice returns an empty string.
		if (!AppState.Instance.defines.Contains(AppState.RuntimeDefines.NO_IN_APP_PURCHASES))
		{
			init();
		}
    }

	
	public void InitDummy(){}
	

    private void init()
    {
		Singletone<AndroidInAppPurchaseManager>.instance.addProduct(ANDROID_TEST_PURCHASED);
		Singletone<AndroidInAppPurchaseManager>.instance.addProduct(ANDROID_TEST_CANCELED);
		Singletone<AndroidInAppPurchaseManager>.instance.addProduct(ANDROID_TEST_REFUNDED);
		Singletone<AndroidInAppPurchaseManager>.instance.addProduct(ANDROID_TEST_ITEM_UNAVALIABLE);
        					
		Singletone<AndroidInAppPurchaseManager>.instance.addProduct(ANDROID_SMALL_PACK);
		Singletone<AndroidInAppPurchaseManager>.instance.addProduct(ANDROID_MEDIUM_PACK);
		Singletone<AndroidInAppPurchaseManager>.instance.addProduct(ANDROID_BIG_PACK);
		Singletone<AndroidInAppPurchaseManager>.instance.addProduct(ANDROID_HUGE_PACK);
	
		// Listeners are attached before loadStore so that the billing-setup event it leads to
		// reaches OnBillingConnected.
		Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_purchased", OnProductPurchased);
		Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_consumed", OnProductConsumed);
        Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_billing_setup_finished", OnBillingConnected);

		Singletone<AndroidInAppPurchaseManager>.instance.loadStore(base64EncodedPublicKey);
    }
		

    public void purchase(string SKU)
    {
		Singletone<AndroidInAppPurchaseManager>.instance.purchase(SKU);
    }

    public void consume(string SKU)
    {
		Singletone<AndroidInAppPurchaseManager>.instance.consume(SKU);
    }

    public static bool isInited { get { return _isInited; } }

	/// <summary>
	/// Purchasing grants nothing by itself; it only requests consumption, and the points wait for
	/// the consume to succeed.
	/// </summary>
	private void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) 
    {     
		consume(purchase.SKU);	        
	}

	private void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase)
	{          
		// Any unmatched SKU, the test ones included, adds no points, but the save below still
		// runs.
		switch (purchase.SKU)
		{
		case ANDROID_SMALL_PACK:
            AppState.Instance.settings.points += ANDROID_SMALL_PACK_BONUS;
            break;

		case ANDROID_MEDIUM_PACK:
            AppState.Instance.settings.points += ANDROID_MEDIUM_PACK_BONUS;
            break;

		case ANDROID_BIG_PACK:
            AppState.Instance.settings.points += ANDROID_BIG_PACK_BONUS;
            break;

		case ANDROID_HUGE_PACK:
            AppState.Instance.settings.points += ANDROID_HUGE_PACK_BONUS;
            break;
		}

        // Saving right away keeps the credited points after a restart.
        AppState.Instance.settings.DoSave();
	}

	
    /// <summary>
    /// Logs each product, then consumes every one that the inventory reports as purchased. A
    /// purchase left unconsumed in an earlier session is therefore credited after the next store
    /// load, through OnProductConsumed.
    /// </summary>
    public void OnProductsLoaded(List<GoogleProductTemplate> products) 
	{           
		products.ForEach(x => Debug.Log("Loaded Product: " + x.SKU + " : " + x.title  + " : " + x.description  + " : " + x.price));
		
		// as an example lets go trough all the purchased items in promary inventory and comsume them        
        products.Where(x => Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(x.SKU)).ForEach(x => consume(x.SKU));
    }

    /// <summary>
    /// Returns an empty string before init; after init, FirstOrDefault gives null when the SKU is
    /// not among the loaded products.
    /// </summary>
    public string GetLocalizedPrice(string SKU)
    {    	
		if (isInited)
		{
			return Singletone<AndroidInAppPurchaseManager>.instance.inventory.products.Where(x => x.SKU == SKU).Select(x => x.price).FirstOrDefault();
		}

        return string.Empty;
    }

	/// <summary>
	/// A failed purchase is only logged; no consume request is made and no points are added.
	/// </summary>
	private void OnProductPurchased(CEvent e) 
	{
        BillingResult result = e.data as BillingResult;		
        	
		if (result.isSuccess) 
		{
			Debug.Log("Product Purchased: " + result.purchase.SKU);
			OnProcessingPurchasedProduct(result.purchase);
		} 
		else 
		{
			Debug.LogWarning("Product Purchase Failed " + result.response.ToString() + " " + result.message);
		}
		
		Debug.Log("Purchased Responce: " + result.response.ToString() + " " + result.message);		
	}

	/// <summary>
	/// Only a successful consume reaches OnProcessingConsumeProduct, the single place that adds
	/// points.
	/// </summary>
	private void OnProductConsumed(CEvent e) 
	{
        BillingResult result = e.data as BillingResult;		
        	
		if (result.isSuccess) 
		{
			Debug.Log("Product consumed: " + result.purchase.SKU);
			OnProcessingConsumeProduct(result.purchase);
		} 
		else 
		{
			Debug.LogWarning("Product Consume Failed " + result.response.ToString() + " " + result.message);
		}
		
		Debug.Log("Consume Responce: " + result.response.ToString() + " " + result.message);		
	}	

    /// <summary>
    /// Unsubscribes itself, so a repeated setup event does nothing. On failure, product details are
    /// never requested and isInited stays false.
    /// </summary>
    private void OnBillingConnected(CEvent e) 
	{                       	
        BillingResult result = e.data as BillingResult;

		Singletone<AndroidInAppPurchaseManager>.instance.removeEventListener("on_billing_setup_finished", OnBillingConnected);
		
		if (result.isSuccess) 
		{  		
			Singletone<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
            Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);		
            
            
		}
		
		Debug.Log("Connection Responce: " + result.response.ToString() + " " + result.message);		
	}

	
	/// <summary>
	/// Unsubscribes itself. On success it sets the static flag and then consumes owned products. On
	/// failure prices stay empty.
	/// </summary>
	private void OnRetriveProductsFinised(CEvent e) 
	{
        BillingResult result = e.data as BillingResult;

		Singletone<AndroidInAppPurchaseManager>.instance.removeEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);		
        	
		if (result.isSuccess) 
		{
			_isInited = true;
			OnProductsLoaded(Singletone<AndroidInAppPurchaseManager>.instance.inventory.products);
		}else {
		}		
	}
}
