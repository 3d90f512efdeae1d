/*
 * Keeps the saved special offers, merges them with the remote config, pairs each offer with its
 * in-app store item and lets only one offer per type proceed to activation. Loading goes
 * Deserialize, then RefreshOffers, which filters, sorts, subscribes to offer events and starts
 * each offer. PostConstruct registers with the store so the store can call PrepareStoreItems,
 * which fills storeItems. RefreshOffers matches offers against that list, so an offer whose
 * InAppId has no prepared item is dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenradex.SpecialOffers.Configs;
using Fenradex.SpecialOffers.Logic.Store;
using GalraLio.Core.Shop.Store;
using GalraLio.MyGym.Logic.SpecialOffers;
using GalraLio.Shared.Data;
using Debug = UnityEngine.Debug;

namespace Fenradex.SpecialOffers.Logic
{

    public class SpecialOffersProvider : SaveableComponent<SpecialOffersSaveData>, IOffersProvider, IStoreItemProvider
    {
        [Inject]
        public SpecialOffersConfigs Configs { get; set; }

        [Inject]
        public IInAppStore Store { get; set; }

        [PostConstruct]
        public void PostConstruct()
        {
            Store.RegisterItemProvider(this);
        }

        /// <summary>
        /// This working list is replaced on each refresh, and GetAll hands out a copy.
        /// </summary>
        private List<SpecialOffer> offers = new List<SpecialOffer>();
        /// <summary>
        /// Only PrepareStoreItems fills this list; lookups take the first item whose Id matches.
        /// </summary>
        private readonly List<SpecialOfferStoreItem> storeItems = new List<SpecialOfferStoreItem>();

        public List<SpecialOffer> GetAll()
        {
            return offers.ToList();
        }

        private void RefreshOffers()
        {
            var offersFromConfigs = Configs.Offers;
            
            // A configured offer not found among the saved ones is added as Waiting, and a saved
            // one has its info updated from the descriptor.
            foreach (var descriptor in offersFromConfigs)
            {
                var specialOffer = offers.FirstOrDefault(specialOffer => specialOffer.Id == descriptor.Id);

                if (specialOffer == null)
                {
                    offers.Add(new SpecialOffer(descriptor, SpecialOfferState.Waiting));
                }
                else
                {
                    specialOffer.UpdateInfo(descriptor);
                }
            }
            
            offers.ForEach(offer =>
            {
                // Every offer, whether new or restored, gets its dependencies injected before the
                // filters run.
                Binder.injector.Inject(offer);
            });

            // An offer missing from the config survives only while it is active, and offers not
            // available for this build always drop.
            offers = offers
                .Where(offer => offer.IsAvailableForThisBuild)
                .Where(offer => offer.IsActive || offersFromConfigs.Any(info => info.Id == offer.Id))
                .ToList();

            foreach (var offer in offers)
            {
                offer.SetStoreItem(storeItems.FirstOrDefault(item => item.Id == offer.InAppId));
            }

            // Offers without a store item drop out; the rest sort StarterPack before PromoBundle,
            // then by priority, e.g. priorities 5 and 9 of one type list 9 first.
            offers = offers
                .Where(offer => offer.StoreItem != null)
                .OrderBy(offer => offer.Type)
                .ThenByDescending(offer => offer.Descriptor.Priority)
                .ToList();

            foreach (var offer in offers)
            {
                // Handlers are attached only after the final filtering, so dropped offers are not
                // subscribed.
                offer.ActivationRequested += OnOfferActivationRequested;
                offer.OfferComplete += OnOfferComplete;
            }

            // Start runs after subscription, so events raised while starting reach the handlers.
            offers.ForEach(offer => offer.Start());
        }

        public List<SpecialOffer> GetAvailableOffersByType(params OfferType[] types)
        {
            return offers
                .Where(offer => offer.IsActive && types.Contains(offer.Descriptor.Type))
                .ToList();
        }

        private void OnOfferComplete(SpecialOfferBase specialOffer)
        {
            // Completing an offer unsuspends the suspended offers of the same type.
            foreach (var offer in offers.Where(o => o.Type == specialOffer.Type && o.IsSuspended))
            {
                offer.Unsuspend();
            }
        }

        private void OnOfferActivationRequested(SpecialOfferBase offer)
        {
            // If an offer of this type is already active the request is ignored; otherwise every
            // other incomplete offer of that type is suspended.
            if (offers.Any(o => o.IsActive && o.Type == offer.Type))
            {
                return;
            }
            
            Debug.Log("Offer pending!");

            foreach (var specialOffer in offers)
            {
                if (specialOffer.Type == offer.Type && specialOffer != offer && !specialOffer.IsCompleted)
                {
                    specialOffer.Suspend();
                }
            }
        }

        protected override SpecialOffersSaveData PrepareInitialSave()
        {
            return new SpecialOffersSaveData
            {
                Offers = new List<SpecialOfferSaveData>()
            };
        }

        public override SpecialOffersSaveData Serialize()
        {
            return new SpecialOffersSaveData
            {
                Offers = offers.Select(offer => offer.Save()).ToList()
            };
        }

        public override bool Deserialize(SpecialOffersSaveData save, DateTime lastSaveTime)
        {
            // Offers are rebuilt from their saved descriptor and state before being merged with
            // the current config.
            offers = save.Offers.Select(data => new SpecialOffer(data.OfferDescriptor, data.State)).ToList();

            RefreshOffers();

            return true;
        }

        public List<SpecialOffer> FetchPendingOffers()
        {
            return offers.Where(offer => offer.IsPending).ToList();
        }

        public IEnumerable<StoreItem> PrepareStoreItems()
        {
            // Each configured InAppId yields one store item, and storeItems fills lazily as the
            // store enumerates the sequence.
            foreach (var specialOfferStoreItem in Configs.Offers
                .Select(descriptor => descriptor.InAppId)
                .Select(inAppId => new SpecialOfferStoreItem(inAppId)))
            {
                storeItems.Add(specialOfferStoreItem);
                yield return specialOfferStoreItem;
            }
        }
    }
}
