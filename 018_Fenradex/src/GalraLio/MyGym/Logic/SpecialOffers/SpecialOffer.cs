/*
 * Special offer built from a JSON descriptor plus a saved state, with most properties read through
 * to the descriptor. PostConstruct runs after injection and resolves the resource price through
 * the injected currency factory. An offer without a price config counts as an in-app purchase.
 * UpdateInfo swaps in a newer descriptor while keeping trigger progress, Save pairs the descriptor
 * with the current state, and SetStoreItem links the offer and its store item both ways.
 */
using System.Collections.Generic;
using Fenradex.SpecialOffers.Logic;
using GalraLio.Core.Shop;
using GalraLio.Core.Shop.Store;
using GalraLio.MyGym.Logic.Currencies;
using UnityEngine;

namespace GalraLio.MyGym.Logic.SpecialOffers
{
    public class SpecialOffer: SpecialOfferBase, IOffer
    {
        [Inject] public CurrencyFactory CurrencyFactory { get; set; }
        
        private SpecialOfferDescriptor descriptor;
        public SpecialOfferDescriptor Descriptor => descriptor;
        public override string Id => descriptor.Id;
        public override string ViewId => descriptor.ViewId;
        public override OfferType Type => descriptor.Type;
        public override string MaxVersion => descriptor.MaxVersion;
        public override string MinVersion => descriptor.MinVersion;
        public override GalraLio.MyGym.Logic.Common.Triggers.Trigger Limit => descriptor.Limit;
        public override List<GalraLio.MyGym.Logic.Common.Triggers.Trigger> Conditions => descriptor.Conditions;

        public bool IsIAP => descriptor.PriceConfig == null;
        public StoreItem StoreItem { get; private set; }
        public ItemPrice ItemPrice  { get; private set; }
        public SpecialOfferContent Content => descriptor.Content;
        public string InAppId => descriptor.InAppId;

        [PostConstruct]
        public void PostConstruct()
        {
            // With no price config this is an in-app purchase, so ItemPrice stays null.
            if (descriptor.PriceConfig == null)
            {
                return;
            }

            descriptor.PriceConfig.PostDeserialize(CurrencyFactory.Create);
            ItemPrice = new ItemPrice(descriptor.PriceConfig);
        }

        public SpecialOffer(SpecialOfferDescriptor descriptor, SpecialOfferState state): base(state)
        {
            this.descriptor = descriptor;         
        }

        public void UpdateInfo(SpecialOfferDescriptor updatedDescriptor)
        {
            // Progress is copied before the descriptor is replaced, because the old triggers are
            // reachable only through the current descriptor. Each new condition takes progress
            // only from old conditions of its own type.
            foreach (var trigger in updatedDescriptor.Conditions)
            {
                trigger.ImportProgressFrom(descriptor.Conditions);
            }
            // The old limit is wrapped in a list to fit the list-based import.
            updatedDescriptor.Limit.ImportProgressFrom(new List<GalraLio.MyGym.Logic.Common.Triggers.Trigger>(){descriptor.Limit});
            descriptor = updatedDescriptor;
        }

        public SpecialOfferSaveData Save()
        {
            return new SpecialOfferSaveData() {OfferDescriptor = descriptor, State = State};
        }
        
        public void SetStoreItem(Fenradex.SpecialOffers.Logic.Store.SpecialOfferStoreItem storeItem)
        {
            StoreItem = storeItem;
            storeItem.SetSpecialOffer(this);
        }
    }
}
