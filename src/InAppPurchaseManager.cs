/*
 * Connects to the store billing client at start-up and relays purchase results through a static
 * callback. Start marks the object persistent and connects. Handlers attached in OnEnable log the
 * connection result. For each finished purchase they log the outcome, send an analytics event on
 * success and call OnFinishedPurchase with the result and product id.
 */
using UnityEngine;
using System.Collections.Generic;

public class InAppPurchaseManager : MonoBehaviour
{

    public static InAppPurchaseManager instance;

    public delegate void EventHandlerResult(bool success, string id);
    /// <summary>
    /// A public delegate field rather than an event, so any script can replace the whole list of
    /// subscribers by assigning to it.
    /// </summary>
    public static EventHandlerResult OnFinishedPurchase;

    public static void NotifyFinishedPurchase(bool success, string id)
    {
        if (OnFinishedPurchase != null)
        {
            OnFinishedPurchase(success, id);
        }
    }

    void OnEnable()
    {
        UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;

        UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
    }

    void OnDisable()
    {
        UM_InAppPurchaseManager.Client.OnServiceConnected -= OnBillingConnectFinishedAction;

        UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;

    }

    void Awake()
    {
        // Each new instance overwrites the field; no duplicate is destroyed.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        Connect();
    }

    public void Connect()
    {
        UM_InAppPurchaseManager.Client.Connect();
    }

    public void RestorePurchases()
    {
        UM_InAppPurchaseManager.Client.RestorePurchases();
    }

    public void Purchase(string id)
    {
        // When not connected the request is dropped and OnFinishedPurchase is not called.
        if (!IsConnected())
            return;
        UM_InAppPurchaseManager.Client.Purchase(id);
    }

    void OnBillingConnectFinishedAction(UM_BillingConnectionResult result)
    {
        if (result.isSuccess)
        {
            Debug.Log("Connected");
        }
        else
        {
            Debug.Log("Failed to connect");
        }
    }

    void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        if (result.isSuccess)
        {
            Debug.Log("Product " + result.product.id + " purchase Success");
            AnalyticsManager.instance.SendEvent("InAppPurchase", "Purchased " + result.product.id);
        }
        else
        {
            Debug.Log("Product " + result.product.id + " purchase Failed");
        }


        NotifyFinishedPurchase(result.isSuccess, result.product.id);
    }

    public bool IsConnected()
    {
        return UM_InAppPurchaseManager.Client.IsConnected;
    }

    public List<UM_InAppProduct> GetInAppProducts()
    {
        return UM_InAppPurchaseManager.InAppProducts;
    }

    public UM_InAppProduct GetProductById(string id)
    {
        // Linear search that returns the first product with a matching id, or null when none
        // matches.
        UM_InAppProduct found = null;
        foreach (UM_InAppProduct product in UM_InAppPurchaseManager.InAppProducts)
        {
            if (product.id == id)
            {
                found = product;
                break;
            }
        }
        return found;
    }
}
