/*
 * Unity list view that shows a set of currencies and registers each one as a delay reward.
 * UpdateWith clears the bound list and withdraws any delay rewards registered earlier. For each
 * currency it then saves a delay reward with the rewarder, adds a view model and clones the
 * template item beside the template. GiveAllCurrencies first withdraws the pending delay rewards
 * and then has each view model give its currency, so a currency given directly is not also left
 * pending. Both methods must be given the same rewarder, because the stored ids belong to it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using JetBrains.Annotations;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;
using UnityEngine;
using UnityWeld.Binding;
using CurrencyRewards = GalraLio.Shared.Wallet.Currencies.Rewards;

namespace GalraLio.Core.Wallet.Views {
	
	[Binding]
	public class CurrenciesList : MonoBehaviour, INotifyPropertyChanged {

		[Binding]
		public ObservableList<CurrencyViewModel> Currencies { get; private set; } = new ObservableList<CurrencyViewModel>();

		/// <summary>
		/// The list's item view, copied for each currency shown.
		/// </summary>
		[SerializeField, EditorAssigned] private CurrencyView template;

		/// <summary>
		/// Ids returned by SaveDelayReward for the current list; they are emptied after each
		/// withdrawal.
		/// </summary>
		private readonly List<string> delayRewardIds = new List<string>();
		
		public event PropertyChangedEventHandler PropertyChanged;

		[NotifyPropertyChangedInvocator]
		public virtual void OnPropertyChanged(string propertyName) {
			PropertyChangedEventHandler handler = PropertyChanged;
			handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		
		public void UpdateWith(IEnumerable<ICurrency> currencies, IRewarder rewarder, string info) {
			Currencies.Clear();
			ClearDelayRewards(rewarder);

			foreach (ICurrency currency in currencies) {
				delayRewardIds.Add(rewarder.SaveDelayReward(new CurrencyRewards.CurrencyReward(currency, info)));
				var model = new CurrencyViewModel(currency);
				Currencies.Add(model);
				var view = Instantiate(template, template.transform.parent);
				// Instantiate copies the template's active state, so each clone is switched on
				// explicitly.
				view.gameObject.SetActive(true);
				view.Currency = model;
			}
		}

		public void GiveAllCurrencies(IRewarder rewarder, string info) {
			ClearDelayRewards(rewarder);
			foreach (CurrencyViewModel currency in Currencies) {
				currency.Give(rewarder, info);
			}
		}
		
		private void ClearDelayRewards(IRewarder rewarder) {
			foreach (string id in delayRewardIds) {
				rewarder.RemoveDelayReward(id);
			}
			delayRewardIds.Clear();
		}
	}
}
