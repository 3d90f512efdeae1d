/*
 * Builds the rotating set of shop offers, buys them through the shop, and saves and restores them.
 * Generate pools every registered generator's items by drop rate, picks one per configured slot
 * with a seeded random, sets the expiry, and schedules the next regeneration and save. Serialize
 * stores the seed, the expiry and per-offer bought counts, and Deserialize replays Generate with
 * them, so the same offers reappear as long as the generators return the same items in the same
 * order. Generators must be registered before Deserialize or the scheduler runs Generate, because
 * slots are filled only from registered generators. Listeners learn of each new set through
 * OfferStatusChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenradex.Shop.Offers.Domain;
using GalraLio.Core.Shop;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.Shared.Core;
using GalraLio.Shared.Data;
using GalraLio.Shared.Saves.Data;
using GalraLio.Shared.Saves.Data.Components;
using LanvoVel.Shared.Utils;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Fenradex.Shop.Offers.Logic
{
	internal sealed class ShopOffersProvider : SaveableComponent<ShopOffersSaveData>, IShopOffersProvider
	{
		public List<OfferItem> CurrentOffers { get; private set; } = new List<OfferItem>();
		
		[Inject]
		public ShopOffersConfig Config { private get; set; }
		[Inject]
		public IOfferTimeProvider OfferTimeProvider { private get; set; }
		[Inject]
		public IShop Shop { private get; set; }
		[Inject]
		public IScheduler Scheduler { private get; set; }
		[Inject]
		public OfferStatusChanged OfferStatusChanged { private get; set; }
		[Inject]
		public OfferAccepted OfferAccepted { get; set; }

		/// <summary>
		/// The subtraction always yields a value, so this is never null; it goes negative once
		/// regenerationTime has passed and before the scheduled regeneration runs.
		/// </summary>
		public TimeSpan? TimeLeft => regenerationTime - OfferTimeProvider.CurrentTime;

		public async Task<bool> TryBuy(OfferItem item)
		{
			// A sold-out offer is rejected without contacting the shop.
			if (item.ItemLeftCount <= 0)
			{
 				return false;
			}
                
			// Injection runs before the shop item is built, so members injected into the offer are
			// set by the time the shop calls its Give.
			Binder.injector.Inject(item, false);
			var shopItem = new SimpleShopItem(item.Id, item.Give, item.Price);
			var result = await Shop.TryBuy(Shop.PrepareItem(shopItem), item.Price.AvailableForAd);
			if (result)
			{
				// Only a successful purchase lowers the remaining count, which Serialize turns
				// into the saved bought count.
				item.ItemLeftCount--;
				OfferAccepted.Dispatch(item);	
			}

			return result;
		}

		private readonly List<IShopOffersGenerator> generators = new List<IShopOffersGenerator>();
		private DateTime regenerationTime;
		private int currentSeed;
		
		public void RegisterGenerator(IShopOffersGenerator generator)
		{
			Binder.injector.Inject(generator, false);
			generators.Add(generator);
		}

		private void Generate(int? seed = null, DateTime? refreshTime = null, IDictionary<string, int> alreadyBought = null)
		{
			// UnityEngine's integer Random.Range excludes its maximum, so a fresh seed lies in 1
			// to int.MaxValue - 1; it is kept so Serialize can save it.
			currentSeed = seed ?? Random.Range(1, int.MaxValue);
			var random = new System.Random(currentSeed);
			var offersByDropRate = generators
			                .SelectMany(generator => generator.Generate())
			                .ToLookup(item => item.DropRate)
			                .ToDictionary(items => items.Key, items => items.ToList());
			CurrentOffers.Clear();
			foreach (var dropRate in Config.General.OfferSlots)
			{
				// The dictionary indexer throws if a configured slot's drop rate has no generated
				// items.
				var items = offersByDropRate[dropRate];
				var item = items.RandomElement(random);
				// Removing the pick means slots sharing a drop rate get distinct offers, e.g.
				// slots [Common, Common] yield two different Common items.
				items.Remove(item);
				CurrentOffers.Add(item);
			}
			
			regenerationTime = refreshTime ?? OfferTimeProvider.CurrentTime.Add(TimeSpan.FromMinutes(Config.General.OfferDurationInMin));
			// Each run schedules the next one, so regeneration chains indefinitely; scheduled runs
			// use a fresh seed and no bought counts, then save.
			Scheduler.ScheduleTo(regenerationTime, () =>
			{
				Generate();
				ScheduleSave();
			});
			if (alreadyBought is not null)
			{
				foreach (var item in CurrentOffers)
				{
					// An offer absent from the saved counts gets the default 0, so it starts fully
					// in stock.
					alreadyBought.TryGetValue(item.Id, out var alreadyBoughtCount);
					item.UpdateWithBoughtItems(alreadyBoughtCount);
				}
			}
			// Dispatched last so listeners see the final bought-adjusted counts.
			OfferStatusChanged.Dispatch();
		}

		protected override ShopOffersSaveData PrepareInitialSave()
		{
			// EndTime of DateTime.MinValue is always already past, so the first Deserialize takes
			// the expired branch and generates a fresh set.
			return new ShopOffersSaveData(){EndTime = DateTime.MinValue, BoughtItems = new Dictionary<string, int>()};
		}

		public override ShopOffersSaveData Serialize()
		{
			return new ShopOffersSaveData
			{
				EndTime = regenerationTime,
				GenerationSeed = currentSeed,
				BoughtItems = CurrentOffers.ToDictionary(item => item.Id, item => item.Count - item.ItemLeftCount)
			};
		}

		public override bool Deserialize(ShopOffersSaveData save, DateTime lastSaveTime)
		{
			var currentTime = OfferTimeProvider.CurrentTime;
			var offerDurationInMin = Config.General.OfferDurationInMin;
			if (save.EndTime <= currentTime)
			{
				// Expired save: the new expiry stays on the original cadence; with a 60-minute
				// duration and an end 150 minutes ago, 150 % 60 = 30, so the next refresh is in 60
				// - 30 = 30 minutes.
				var elapsedMinutes = (currentTime - save.EndTime).TotalMinutes;
				Generate(seed: null, 
					refreshTime: currentTime + TimeSpan.FromMinutes(offerDurationInMin - elapsedMinutes % offerDurationInMin));
				return true;
			}
			var latestAllowedEndTime = currentTime + TimeSpan.FromMinutes(offerDurationInMin);
			// An expiry more than one duration ahead, as after the clock moves back, is clamped to
			// now plus one duration.
			if (latestAllowedEndTime <= save.EndTime)
			{
				save.EndTime = latestAllowedEndTime;
			}
			Generate(save.GenerationSeed, save.EndTime, save.BoughtItems);
			return true;
		}
	}

	public sealed class OfferStatusChanged : strange.extensions.signal.impl.Signal
	{
	}
	
	public sealed class OfferAccepted : strange.extensions.signal.impl.Signal<OfferItem>
	{
	}
}
