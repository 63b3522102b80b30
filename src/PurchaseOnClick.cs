/*
 * On OnClick, starts a purchase of the configured SKU through the purchase manager.
 */
using UnityEngine;

public class PurchaseOnClick : MonoBehaviour
{

    public string SKU;


	void OnClick () 
    {
        AppPurchaseManager.Instance.purchase(SKU);    
	}
}
