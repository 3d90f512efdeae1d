/*
 * Installs the wallet addon. It binds the wallet, the account signal, the account factory and the
 * remote reward provider as singletons. It also registers the wallet save data, the wallet icons
 * and the wallet config, and supplies a logic initializer that prepares the wallet. It contributes
 * debug actions as well: R reloads the game, Space adds idle coins and gold directly to the
 * wallet, and two mouse-click actions tied to Left Control and Left Alt give currency through the
 * rewarder.
 */
using System;
using System.Collections.Generic;
using GalraLio.Core.Wallet.Configs;
using GalraLio.Core.Wallet.Remote;
using GalraLio.Core.Wallet.Views;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.Modules;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.PowerMiners.Game.Logic;
using GalraLio.Shared.Views.Ui;
using LanvoVel.Frame.Utils;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.Utils;
using UnityEngine;
using CurrencyRewards = GalraLio.Shared.Wallet.Currencies.Rewards;

namespace GalraLio.Core.Wallet {
	public class WalletInstaller : AddonInstaller {

		public override ILogicComponentInitializer LogicInitializer => new WalletInitializer();

		public override string Name => "Core.Wallet";

		/// <summary>
		/// The cast works only while the object bound to IWallet is a LogicComponent; otherwise
		/// Prepare throws InvalidCastException.
		/// </summary>
		private class WalletInitializer : ILogicComponentInitializer {
			
			[Inject] public IWallet Wallet { get; set; }
			
			public void Prepare() {
				((LogicComponent) Wallet).Prepare();
			}
		}

		protected override void ExecuteAfterBind() {
			// Singleton bindings mean every injection point shares one wallet, one factory and one
			// signal, so all accounts and indicators talk over the same signal.
			InjectionBinder.Bind<IWallet>().To<Wallet>().ToSingleton();
			InjectionBinder.Bind<AccountValueChanged>().ToSingleton();
			InjectionBinder.Bind<IAccountFactory>().To<StrangeAccountFactory>().ToSingleton();
			InjectionBinder.Bind<IRemoteRewardProvider>().To<PlayFabRemoteRewardProvider>().ToSingleton();

			SaveInjector.Register<WalletSaveData>();
			Icons.Register<WalletIcons>();

			RegisterObjectToConfigure<WalletConfig>();
		}



		protected override IEnumerable<DebugAction> ProvideHotKeys() {
			yield return new AddCoinsAction();
			yield return new AddCoinsRewardAction();
			yield return new AddGoldRewardAction();
			yield return new ReloadAction();
		}
		
		private class ReloadAction : HotKeyAction {
			
			[Inject] public ReloadGameCompletely ReloadGameCompletely { get; set; }

			public override KeyCode Code { get; } = KeyCode.R;
			
			public override Action Action => () => {
				ReloadGameCompletely.Dispatch();
			};
		}

		private class AddCoinsAction : HotKeyAction {

			[Inject] public IWallet Wallet { get; set; }
			public override KeyCode Code { get; } = KeyCode.Space;

			public override Action Action => () => {
				// Goes straight to the wallet rather than through the rewarder, and no save is
				// scheduled because Wallet.Add does not schedule one.
				Wallet.Add(100_000.Of<IdleCoins>(), "AddCoinsAction");
				Wallet.Add(10_000.Of<Gold>(), "AddCoinsAction");
			};
		}
		
		private class AddCoinsRewardAction : MouseClickAction {

			[Inject] public IRewarder Rewarder { get; set; }
			
			protected override KeyCode[] Codes { get; } = { KeyCode.LeftControl };

			public override Action Action => () => {
				// Goes through the rewarder, unlike the Space action, so the currency is added by
				// the reward's GiveInternal.
				Rewarder.GiveReward(new CurrencyRewards.CurrencyReward(10_000_000.Of<IdleCoins>(), "AddCoinsRewardAction"));
			};
		}
		
		private class AddGoldRewardAction : MouseClickAction {

			[Inject] public IRewarder Rewarder { get; set; }
			
			protected override KeyCode[] Codes { get; } = { KeyCode.LeftAlt };

			public override Action Action => () => {
				Rewarder.GiveReward(new CurrencyRewards.CurrencyReward(1_000_000.Of<Gold>(), "AddGoldRewardAction"));
				// Each click grants two separate rewards, one of gold and one of gems.
				Rewarder.GiveReward(new CurrencyRewards.CurrencyReward(50.Of<Gems>(), "AddGoldRewardAction"));
			};
		}
	}
}
