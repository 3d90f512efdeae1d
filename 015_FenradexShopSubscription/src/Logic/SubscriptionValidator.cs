/*
 * Decides whether a Unity IAP product's receipt carries usable subscription data and, if it does,
 * reads the expiry through Unity IAP's SubscriptionManager. GetSubscriptionInfo checks for a
 * receipt, the Subscription product type and the receipt format, then returns IsActive and the
 * expiry. Any failed check logs a message and returns null. The format check parses the receipt
 * JSON and, for Google Play, the nested JSON strings inside it.
 */
using System;
using System.Collections.Generic;
using GalraLio.Core.Shop.Store;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Fenradex.Shop.Subscription.Logic
{
    /// <summary>
    /// Plain result that holds whether the subscription is unexpired and when it ends.
    /// </summary>
    internal sealed class SubscriptionInfo
    {
        internal bool IsActive { get; set; }

        internal DateTime ExpiredDate { get; set; }
    }

    internal sealed class SubscriptionValidator
    {
        public SubscriptionInfo GetSubscriptionInfo(GalraLio.Core.Shop.Store.IStoreExtensionProvider store, Product product)
        {
            // Maps store-specific product ids to introductory price JSON; a null store leaves no
            // intro data.
            var introductoryDictionary = store?.GetIntroductoryPriceDictionary();
            if (product?.receipt != null)
            {
                if (product.definition.type == ProductType.Subscription)
                {
                    if (CheckIfProductIsAvailableForSubscriptionManager(product.receipt))
                    {
                        string intro = null;
                        // Without an entry, intro stays null and is passed to SubscriptionManager
                        // as null.
                        if (introductoryDictionary != null && introductoryDictionary.ContainsKey(product.definition.storeSpecificId))
                        {
                            intro = introductoryDictionary[product.definition.storeSpecificId];
                        }

                        Debug.Log($"Intro json = {intro}");
                        var info = new UnityEngine.Purchasing.SubscriptionManager(product, intro).getSubscriptionInfo();
                        // Only an explicit Result.False from isExpired counts as active;
                        // Result.True and Result.Unsupported both give false.
                        return new SubscriptionInfo
                        {
                            IsActive = info.isExpired() == Result.False,
                            ExpiredDate = info.getExpireDate()
                        };
                    }

                    Debug.Log(
                        "This product is not available for SubscriptionManager class, only products that are purchase by 1.19+ SDK can use this class.");
                }
                else
                {
                    Debug.Log("the product is not a subscription product");
                }
            }
            else
            {
                Debug.Log("the product should have a valid receipt");
            }

            return null;
        }
        
        /// <summary>
        /// The receipt must be a JSON object with Store and Payload; whatever else is required
        /// depends on the store.
        /// </summary>
        private bool CheckIfProductIsAvailableForSubscriptionManager(string receipt)
        {
            var receiptWrapper = (Dictionary<string, object>) MiniJson.JsonDecode(receipt);
            if (!receiptWrapper.ContainsKey("Store") || !receiptWrapper.ContainsKey("Payload"))
            {
                Debug.Log("The product receipt does not contain enough information");
                return false;
            }

            var store = (string) receiptWrapper["Store"];
            var payload = (string) receiptWrapper["Payload"];

            if (payload == null) return false;
            switch (store)
            {
                case GooglePlay.Name:
                {
                    // Google Play nests JSON three levels deep: the payload, its json string, and
                    // the developerPayload string inside that, which must hold is_free_trial and
                    // has_introductory_price_trial.
                    var payloadWrapper = (Dictionary<string, object>) MiniJson.JsonDecode(payload);
                    if (!payloadWrapper.ContainsKey("json"))
                    {
                        Debug.Log(
                            "The product receipt does not contain enough information, the 'json' field is missing");
                        return false;
                    }

                    var original_json_payload_wrapper =
                        (Dictionary<string, object>) MiniJson.JsonDecode((string) payloadWrapper["json"]);
                    if (original_json_payload_wrapper == null ||
                        !original_json_payload_wrapper.ContainsKey("developerPayload"))
                    {
                        Debug.Log(
                            "The product receipt does not contain enough information, the 'developerPayload' field is missing");
                        return false;
                    }

                    var developerPayloadJSON = (string) original_json_payload_wrapper["developerPayload"];
                    var developerPayload =
                        (Dictionary<string, object>) MiniJson.JsonDecode(developerPayloadJSON);
                    if (developerPayload == null ||
                        !developerPayload.ContainsKey("is_free_trial") ||
                        !developerPayload.ContainsKey("has_introductory_price_trial"))
                    {
                        Debug.Log(
                            "The product receipt does not contain enough information, the product is not purchased using 1.19 or later");
                        return false;
                    }

                    break;
                }
                // These stores are accepted with no further receipt checks.
                case AppleAppStore.Name:
                case AmazonApps.Name:
                case MacAppStore.Name:
                    return true;
                // Any other store name rejects the product.
                default:
                    return false;
            }

            // Reached only by Google Play receipts that passed every nested check.
            return true;
        }
    }
}
