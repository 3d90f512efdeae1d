/*
 * Forwards the game's analytics calls to the GameAnalytics SDK. Events with an int parameter
 * become design events, and town completions and miner unlocks are also sent as progression
 * events. Dictionary events are only acted on for the last stage of a constructed building.
 * Purchases become Google Play business events, with the json and signature taken from a receipt
 * that holds a second JSON string inside it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenradex.Analytics;
using GameAnalyticsSDK;
using Newtonsoft.Json;
using UnityEngine;

public class GameAnalyticsPlatform : IAnalyticsPlatform
{
    public void TrackGameEvent(string eventName)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, eventName);
    }

    public void TrackGameEvent(string eventName, string paramName, int param)
    {
        // The design event uses the int as its value, and paramName is not sent.
        GameAnalytics.NewDesignEvent(eventName, param);
        
        switch (eventName)
        {
            case "TownCompleted":
                // The parameter is padded to two digits, so 3 gives "TownCompleted03" and 12 gives
                // "TownCompleted12".
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, string.Format("TownCompleted{0:00}",param));
                break;
            
            case "MinerUnlocked":
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, string.Format("MinerUnlocked{0:00}",param));
                break;
        }
    }

    public void TrackGameEvent(string eventName, string paramName, string param)
    {
        
    }

    public void TrackGameEvent(string eventName, Dictionary<string, object> parameters)
    {
        switch (eventName)
        {
            case "BuildingConstructed":
                // Only a boxed boolean true matches, so a value such as the string "true" does
                // not, and a missing key throws from the dictionary indexer.
                if(object.Equals(true, parameters["isLastStage"]))
                {
                    GameAnalytics.NewDesignEvent(string.Format("BuildingCompleted{0}{1}",parameters["townNumber"],parameters["name"]));
                }
                
                break;
        }
    }

    public void TrackBusinessEvent(string currency, decimal amount, SpendingInfo info, string cartType, string receiptInApp,
        string transactionId)
    {
        string _json = string.Empty;
        string _signature = string.Empty;
        
        // Each layer is checked for null in turn, and any missing layer leaves json and signature
        // as empty strings.
        if(null != receiptInApp)
        {
            PurchaseReceipt _purchaseReceipt = JsonConvert.DeserializeObject<PurchaseReceipt>(receiptInApp);
            if(null != _purchaseReceipt && !string.IsNullOrEmpty(_purchaseReceipt.Payload))
            {
                PayloadData _payloadData = JsonConvert.DeserializeObject<PayloadData>(_purchaseReceipt.Payload);
                if(null != _payloadData && null != _payloadData.json)
                {
                    _json = _payloadData.json;
                }
                if(null != _payloadData && null != _payloadData.signature)
                {
                    _signature = _payloadData.signature;
                }
            }
        }

        // The amount is sent in hundredths and truncated by the cast, so 4.99 gives 499 and 1.235
        // gives 123.
        GameAnalytics.NewBusinessEventGooglePlay (
            currency,
            (int)(amount * 100),
            info.ItemType,
            info.ItemId,
            cartType,
            _json,
            _signature 
        );
    }

    public void Init()
    {
        
    }

    public Task<bool> InitAsync()
    {
        try
        {
            GameAnalytics.Initialize ();
        }
        catch (System.Exception exception)
        {
            Debug.LogException (exception);
        }

        // Reports true even when Initialize threw, because the exception is only logged.
        return Task.FromResult(true);
    }

    void Start()
    {
    }

    void Update()
    {
    }
    
    /// <summary>
    /// Newtonsoft fills these fields from matching JSON keys, and they keep their empty defaults
    /// when a key is absent.
    /// </summary>
    private class PurchaseReceipt
    {
        public string Payload = string.Empty;
        public string Store = string.Empty;
        public string TransactionID = string.Empty;
    }
    
    private class PayloadData
    {
        public string json = string.Empty;
        public string signature = string.Empty;
    }
}
