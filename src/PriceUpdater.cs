using UnityEngine;

public class PriceUpdater : MonoBehaviour
{
    public string SKU;

    private UILabel label;

    // Use this for initialization
    void Awake()
    {
        label = GetComponent<UILabel>();
    }
    
    // Update is called once per frame
    void Update()
    {
        // Polled every frame so the label fills in once the store products load.
        label.text = AppPurchaseManager.Instance.GetLocalizedPrice(SKU);
    }
}
