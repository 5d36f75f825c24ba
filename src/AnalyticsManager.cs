/*
 * Gives static access to Google Analytics hits through SA.Analytics.Google. Awake publishes the
 * instance, and Start begins tracking and keeps the object across scene loads. Each Send method
 * passes its arguments unchanged to Manager.Client.
 */
using UnityEngine;
using SA.Analytics.Google;

public class AnalyticsManager : MonoBehaviour {

    public static AnalyticsManager instance;

    void Awake()
    {
        // Each new instance overwrites the static reference, and this code destroys no earlier
        // copy.
        instance = this;
    }

    void Start()
    {
        Init();

        DontDestroyOnLoad(gameObject);
    }

    public void Init()
    {
        Manager.StartTracking();
    }

    public void SendScreen(string screen)
    {
        Manager.Client.SendScreenHit(screen);
    }

    public void SendEvent(string category, string action, string label = "", int value = -1)
    {
        // Build and send an Event.
        Manager.Client.SendEventHit(category, action, label, value);
    }

    public void SendTransaction(string orderId, string orderName, string currency, float revenue)
    {
        Manager.Client.SendTransactionHit(orderId, orderName, currency, revenue);
    }

    public void SendItem(string itemId, string itemName, string type, float price)
    {
        Manager.Client.SendItemHit(itemId, itemName, type, price);
    }

    public void SendSocial(string action, string network, string target)
    {
        Manager.Client.SendSocialHit(action, network, target);
    }
}
