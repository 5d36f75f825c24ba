/*
 * Starts a purchase of productId through InAppPurchaseManager when this object's Button is
 * clicked; without a Button the listener is not added.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseButton : MonoBehaviour
{
    public string productId;

    private Button button;

    void Start()
    {
        button = GetComponent<Button>();

        if (button != null)
            button.onClick.AddListener(PurchaseProduct);
    }

    public void PurchaseProduct()
    {
        InAppPurchaseManager.instance.Purchase(productId);
    }
}
