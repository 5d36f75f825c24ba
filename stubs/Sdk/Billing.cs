// Stand-in for the Ultimate Mobile billing plugin (UM_InAppPurchaseManager and its client, products and
// results). Connecting succeeds; a purchase answers unpaid (a failed result) unless a test has called
// TestGrantNextPurchase for that product. No store.
using System;
using System.Collections.Generic;

public class UM_InAppProduct
{
    public string id;
}

public class UM_BillingConnectionResult
{
    public bool isSuccess { get; private set; }

    public UM_BillingConnectionResult(bool isSuccess)
    {
        this.isSuccess = isSuccess;
    }
}

public class UM_PurchaseResult
{
    public bool isSuccess { get; private set; }
    public UM_InAppProduct product { get; private set; }

    public UM_PurchaseResult(bool isSuccess, UM_InAppProduct product)
    {
        this.isSuccess = isSuccess;
        this.product = product;
    }
}

public class UM_BillingClient
{
    public event Action<UM_BillingConnectionResult> OnServiceConnected;
    public event Action<UM_PurchaseResult> OnPurchaseFinished;

    public bool IsConnected { get; private set; }

    // Ids of the products paid for, in order.
    readonly List<string> purchasedIds = new List<string>();

    internal readonly List<string> grantedIds = new List<string>();

    public void Connect()
    {
        IsConnected = true;
        if (OnServiceConnected != null) OnServiceConnected(new UM_BillingConnectionResult(true));
    }

    // Answers again every purchase that was paid.
    public void RestorePurchases()
    {
        foreach (string id in purchasedIds.ToArray())
        {
            Finish(true, id);
        }
    }

    public void Purchase(string productId)
    {
        bool paid = IsConnected && grantedIds.Remove(productId);
        if (paid)
        {
            purchasedIds.Add(productId);
        }
        Finish(paid, productId);
    }

    void Finish(bool paid, string productId)
    {
        if (OnPurchaseFinished != null) OnPurchaseFinished(new UM_PurchaseResult(paid, UM_InAppPurchaseManager.GetProduct(productId)));
    }
}

public static class UM_InAppPurchaseManager
{
    // The store's product list; the host fills it.
    static List<UM_InAppProduct> products;
    public static List<UM_InAppProduct> InAppProducts
    {
        get { return products ?? (products = new List<UM_InAppProduct>()); }
        set { products = value; }
    }

    static UM_BillingClient client;
    public static UM_BillingClient Client
    {
        get { return client ?? (client = new UM_BillingClient()); }
    }

    // Test only: the next purchase of productId is paid.
    public static void TestGrantNextPurchase(string productId)
    {
        Client.grantedIds.Add(productId);
    }

    // The listed product with this id, or a new one that only carries the id.
    internal static UM_InAppProduct GetProduct(string productId)
    {
        foreach (UM_InAppProduct product in InAppProducts)
        {
            if (product.id == productId)
            {
                return product;
            }
        }
        return new UM_InAppProduct { id = productId };
    }
}
