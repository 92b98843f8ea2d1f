/*
 * Builds custom analytics events as an event name plus a dictionary of values and sends each one
 * through Unity Analytics' CustomEvent. Overloads that take an event object unpack its name and
 * data before sending. CurrentProductPrices is set from outside the class and is read only when a
 * store popup event is built.
 */
using System.Collections.Generic;
using System.Linq;
using ColorGarden;
using Core.HyperEngine.Scripts.Engine.Analytics;
using UnityEngine.Analytics;

public static class AnalyticsManager
{
    /// <summary>
    /// Only this class can read the prices. While they are null, store popup events are sent
    /// without a ProductPrices entry.
    /// </summary>
    public static List<ProductPair> CurrentProductPrices { private get; set; }

    public static void SendPurchaseStorePopupEvent(AnalyticsPurchaseStorePopupAction action, PurchaseStoreType storeType, string triggeredBy)
    {
        var data = new Dictionary<string, object>
        {
            { "StoreType", storeType.ToString() },
            { "TriggeredBy", triggeredBy }
        };
        if (CurrentProductPrices != null)
        {
            // Maps each product id to its reward. ToDictionary throws ArgumentException if two
            // entries share a product id, and then no event is sent.
            data.Add("ProductPrices", CurrentProductPrices.ToDictionary(price => price.ProducId, price => price.ProductReward));
        }

        // Any action other than Open is reported as StoreClosed.
        Send(action == AnalyticsPurchaseStorePopupAction.Open ? AnalyticsEventTypes.StoreOpen : AnalyticsEventTypes.StoreClosed, data);
    }

    public static void SendTutorialFinishedEvent()
    {
        Send(new AnalyticsEventTutorialFinished());
    }

    public static void SendMapUnlockEvent(string mapId)
    {
        Send(AnalyticsEventTypes.MapUnlocked, new Dictionary<string, object> { { "MapId", mapId } });
    }

    public static void SendEnergyUpdateEvent(string energyType, string triggeredBy, int delta)
    {
        Send(AnalyticsEventTypes.EnergyUpdate, new Dictionary<string, object>
        {
            { "EnergyType", energyType },
            { "TriggeredBy", triggeredBy },
            { "Delta", delta }
        });
    }

    private static void Send(AnalyticsEventBase analyticsEvent)
    {
        Send(analyticsEvent.EventName, analyticsEvent.Data);
    }

    private static void Send(string eventName, Dictionary<string, object> data)
    {
        Analytics.CustomEvent(eventName, data);
    }
}
