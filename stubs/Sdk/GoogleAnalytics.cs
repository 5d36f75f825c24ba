// Stand-in for the Google Analytics plugin (SA.Analytics.Google.Manager and its client): once tracking has
// started, every hit sent is kept in Manager.Client.hits. No server.
using System.Collections.Generic;

namespace SA.Analytics.Google
{
    public class Hit
    {
        public string type;
        public object[] values;

        public Hit(string type, params object[] values)
        {
            this.type = type;
            this.values = values;
        }
    }

    public class AnalyticsClient
    {
        public readonly List<Hit> hits = new List<Hit>();

        void Send(Hit hit)
        {
            if (Manager.IsTracking) hits.Add(hit);
        }

        public void SendScreenHit(string screenName)
        {
            Send(new Hit("screen", screenName));
        }

        public void SendEventHit(string category, string action, string label, int value)
        {
            Send(new Hit("event", category, action, label, value));
        }

        public void SendTransactionHit(string id, string affiliation, string currency, float revenue)
        {
            Send(new Hit("transaction", id, affiliation, currency, revenue));
        }

        public void SendItemHit(string transactionId, string name, string category, float price)
        {
            Send(new Hit("item", transactionId, name, category, price));
        }

        public void SendSocialHit(string action, string network, string target)
        {
            Send(new Hit("social", action, network, target));
        }
    }

    public static class Manager
    {
        static AnalyticsClient client;
        public static AnalyticsClient Client
        {
            get { return client ?? (client = new AnalyticsClient()); }
        }
        public static bool IsTracking { get; private set; }

        public static void StartTracking()
        {
            IsTracking = true;
        }
    }
}
