/*
 * Checks an in-app purchase with PlayFab by unpacking the receipt's nested JSON and turning
 * PlayFab's callback API into an awaitable result. Validate rejects a null product at once and
 * otherwise hands it to the Google Play path. Each platform method wraps the PlayFab call in a
 * TaskCompletionSource, so the returned task completes only when the success or error handler
 * runs. On error, the PlayFab code is mapped to the shop's status codes, and the item and product
 * are kept in the result either way.
 */
using System.Threading.Tasks;
using GalraLio.Core.Shop.Store;
using UnityEngine;
using UnityEngine.Purchasing;
using GalraLio.Shared.Core;
using PlayFab;
using PlayFab.ClientModels;
using Newtonsoft.Json;
using System;

namespace Fenradex.Shop.Validator.PlayFab
{
    internal sealed class PlayFabInAppValidator : IInAppValidator
    {
        /// <summary>
        /// Set by the container through property injection; the private getter means only this
        /// class can read it.
        /// </summary>
        [Inject] 
        public IScheduler Scheduler { private get; set; }

        public Task<InAppValidateResult> Validate(StoreItem item, Product product)
        {            
            Debug.Log("Purchase json: " + product?.receipt + ", 123");
            // A null product gets FailedToValidate as an already completed task, and PlayFab is
            // never called.
            if (product == null)
            {
                return Task.FromResult(new InAppValidateResult
                {
                    Item = item,
                    Product = null,
                    Status = InAppValidateStatusCode.FailedToValidate
                });
            }
            // Non-null products always take the Google Play path.
            return ValidateGooglePlayPurchase(item, product);
        }


        private Task<InAppValidateResult> ValidateGooglePlayPurchase(StoreItem item, Product product)
        {
            // Neither handler is awaited here, so the caller's task stays pending until PlayFab
            // answers through OnSuccess or OnError.
            var validationHasBeenDone = new TaskCompletionSource<InAppValidateResult>();


            // These anonymous templates only tell DeserializeAnonymousType which property names
            // and types to read; their empty values are never used.
            var googleReceipt = new
            {
                Store = "",
                TransactionID = "",
                Payload = "",
            }; 
            
            var googlePayload = new
            {
                json = "",
                signature = "",
            };
            
            var rawResponse = new
            {
                orderId = "",
                productId = "",
                purchaseTime = 0L,
                purchaseState = 0,
                developerPayload = ""
            };
            
            // The receipt is JSON nested in three layers: the outer Payload is itself a JSON
            // string holding json and signature, and json holds the order fields.
            var rawWrapper = JsonConvert.DeserializeAnonymousType(product.receipt, googleReceipt);
            Debug.Log($"Receipt: {rawWrapper}");

            var payloadWrapper = JsonConvert.DeserializeAnonymousType(rawWrapper.Payload, googlePayload);
            Debug.Log($"Payload: {payloadWrapper}"); 

            // This third parse is used only for logging; the request sends payloadWrapper.json
            // unchanged.
            var raw = JsonConvert.DeserializeAnonymousType(payloadWrapper.json, rawResponse);
            Debug.Log($"Json: {raw}");
            

            // PurchasePrice is rounded up to a whole unit before the cast, e.g. 0.99 becomes 1 and
            // 4.01 becomes 5.
            var request = new ValidateGooglePlayPurchaseRequest()
            {
                ReceiptJson = payloadWrapper.json,
                Signature = payloadWrapper.signature,
                CurrencyCode = product.metadata.isoCurrencyCode,
                PurchasePrice = (uint)Math.Ceiling(product.metadata.localizedPrice)
            };
            
            PlayFabClientAPI.ValidateGooglePlayPurchase(request, OnSuccess, OnError);

            void OnSuccess(ValidateGooglePlayPurchaseResult result)
            {
                    var validateResult = new InAppValidateResult
                    {
                        Item = item,
                        Product = product,
                        Status = InAppValidateStatusCode.Success
                    };
                    // TrySetResult instead of SetResult means a second completion attempt is
                    // ignored rather than throwing.
                    validationHasBeenDone.TrySetResult(validateResult);

            }
            
            void OnError(PlayFabError error)
            {
                Debug.Log("PlayFab validation Error Code " + error.Error + ", more info " + error.GenerateErrorReport());
                var validateResult = new InAppValidateResult
                {
                    Item = item,
                    Product = product,
                    Status = ConvertPlayFabErrorCode(error.Error)
                };
                validationHasBeenDone.TrySetResult(validateResult);
            }

            Debug.Log("Sent validation request");
            return validationHasBeenDone.Task;
        }

        /// <summary>
        /// Uses the same callback-to-task pattern for Apple receipts, but needs only one parse,
        /// because the outer Payload goes straight into ReceiptData.
        /// </summary>
        private Task<InAppValidateResult> ValidateIosReceipt(StoreItem item, Product product)
        {
            var validationHasBeenDone = new TaskCompletionSource<InAppValidateResult>();

            var iosReceipt = new
            {
                Store = "",
                TransactionID = "",
                Payload = "",
            };

            var rawWrapper = JsonConvert.DeserializeAnonymousType(product.receipt, iosReceipt);
            
            var request = new ValidateIOSReceiptRequest
            {
                ReceiptData = rawWrapper.Payload,
                CurrencyCode = product.metadata.isoCurrencyCode,
                PurchasePrice = decimal.ToInt32(product.metadata.localizedPrice * 100) // 100$ = 10000 cents
            };
            
            PlayFabClientAPI.ValidateIOSReceipt(request, OnSuccess, OnError);
            
            void OnSuccess(ValidateIOSReceiptResult result)
            {
                var validateResult = new InAppValidateResult
                {
                    Item = item,
                    Product = product,
                    Status = InAppValidateStatusCode.Success
                };
                validationHasBeenDone.TrySetResult(validateResult);
            }
            void OnError(PlayFabError error)
            {
                Debug.Log("PlayFab validation Error Code " + error.Error + ", more info " + error.GenerateErrorReport());
                var validateResult = new InAppValidateResult
                {
                    Item = item,
                    Product = product,
                    Status = ConvertPlayFabErrorCode(error.Error)
                };
                validationHasBeenDone.TrySetResult(validateResult);
            }
            
            return validationHasBeenDone.Task;
        }
        
        /// <summary>
        /// Apart from Success, only ReceiptAlreadyUsed and ReceiptIsEmpty get their own statuses;
        /// any other code becomes FailedToValidate.
        /// </summary>
        private InAppValidateStatusCode ConvertPlayFabErrorCode(PlayFabErrorCode code)
        {
            switch (code)
            {
                case PlayFabErrorCode.Success:
                    return InAppValidateStatusCode.Success;
                case PlayFabErrorCode.ReceiptAlreadyUsed:
                    return InAppValidateStatusCode.ValidationFailedAlreadyUsed;
                case PlayFabErrorCode.ReceiptIsEmpty:
                    return InAppValidateStatusCode.ValidationFailedReceiptEmpty;
                default:
                    return InAppValidateStatusCode.FailedToValidate;
            }
        }
        
    }
}
