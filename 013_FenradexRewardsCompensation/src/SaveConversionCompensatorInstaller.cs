/*
 * Offers a one-time gem compensation recorded in the save data. After a load,
 * SaveConversionCompensator keeps the stored message and gem count. When TryGiveCompensation runs,
 * it opens a window that shows them, and closing that window grants the gems through the rewarder.
 * Later saves write an empty record, so the offer is not carried forward.
 */
using System;
using System.Threading.Tasks;
using Fenradex.Core.Features;
using Fenradex.Localization;
using Fenradex.Rewards.Compensation;
using strange.extensions.injector.api;
using GalraLio.Modules;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.Shared.Localization;
using GalraLio.Shared.Saves.Data.Components;
using GalraLio.Shared.Wallet.Currencies.Rewards;
using LanvoVel.Shared.Ui.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace Fenradex.Rewards.Compensation
{
    public class SaveConversionCompensatorInstaller : AddonInstaller
    {
        public override ILogicComponentInitializer LogicInitializer
        {
            get { return new SaveConversionCompensatorInitializer(); }
        }

        public override string Name
        {
            get { return "Core.SaveConversionCompensator"; }
        }

        protected override void ExecuteAfterBind()
        {
            // A singleton means the initializer and every other consumer share the one instance
            // that holds the deserialized pending data.
            InjectionBinder.Bind<ISaveConversionCompensator>()
                .To<SaveConversionCompensator>()
                .ToSingleton();
            // Registers the save record type with the save system so it can be read and written.
            SaveInjector.Register<SaveConversionCompensationData>();
        }

        private class SaveConversionCompensatorInitializer : ILogicComponentInitializer
        {
            [Inject] public ISaveConversionCompensator Compensator { get; set; }

            [Inject] public IFeatureSet FeatureSet { get; set; }

            public void Prepare()
            {
                ((global::GalraLio.PowerMiners.Game.Logic.LogicComponent)Compensator).Prepare();
            }
        }
    }

    [WindowMeta("SaveConversionCompensationWindow")]
    public class SaveConversionCompensationWindow : global::LanvoVel.Shared.Ui.Window<SaveConversionWindowOptions>
    {
        [SerializeField] private Text message;

        [SerializeField] private Text amount;
        [Inject] public global::GalraLio.MyGym.Logic.Rewards.IRewarder Rewarder { get; set; }

        protected override SaveConversionWindowOptions DefaultOptions
        {
            get { return new SaveConversionWindowOptions(); }
        }

        protected override void Prepare()
        {
            // Only the message goes through localization. The amount is shown as the plain
            // integer.
            message.text = L10n.Localize(Options.LocKey);
            amount.text = Options.GemsPrize.ToString();
        }

        protected override void BeforeClosing()
        {
            // The gems are granted as the window closes, not when it opens. The reward's label
            // joins a prefix and the key, so LocKey "A" gives "ConversionCompensation.A".
            Rewarder.GiveReward(new GalraLio.MyGym.Logic.Rewards.RewardOptions
            {
                Reward = new CurrencyReward(
                    global::GalraLio.Utils.CurrencyExt
                        .Of<global::GalraLio.MyGym.Logic.Currencies.Gems>(Options.GemsPrize),
                    "ConversionCompensation." + Options.LocKey,
                    false),
                Explosion = global::GalraLio.MyGym.Logic.Rewards.OptionalPosition.Empty,
                Particles = global::GalraLio.MyGym.Logic.Rewards.OptionalPosition.Empty
            });
        }
    }

    public class SaveConversionWindowOptions : global::LanvoVel.Shared.Ui.IWindowOptions
    {
        public string LocKey { set; get; }
        public int GemsPrize { set; get; }
    }

    public class SaveConversionCompensator : global::GalraLio.Shared.Data.SaveableComponent<SaveConversionCompensationData>, ISaveConversionCompensator
    {
        [Inject] public global::LanvoVel.Shared.Ui.UiBuilder UiBuilder { get; set; }

        /// <summary>
        /// Null means nothing is pending. Only Deserialize fills it, and TryGiveCompensation clears
        /// it once the window has closed.
        /// </summary>
        private SaveConversionMessage data;

        private class SaveConversionMessage
        {
            public string Message { set; get; }

            public int Gems { set; get; }
        }

        public async Task TryGiveCompensation()
        {
            // With nothing pending, the returned task completes at once and no window is opened.
            if (data == null)
            {
                return;
            }

            // The completion source turns the window's Closed event into something that can be
            // awaited, so callers resume only after the player dismisses the window.
            var tcs = new global::System.Threading.Tasks.TaskCompletionSource<bool>();
            var window = UiBuilder.CreateWindowWithOptions<SaveConversionCompensationWindow>(new SaveConversionWindowOptions{ LocKey = data.Message, GemsPrize = data.Gems});
            window.Closed += delegate
            {
                tcs.SetResult(true);
            };
            
            await tcs.Task;
            // Cleared only after closing, so data keeps the message for as long as the window is
            // open.
            data = null;
        }

        public override SaveConversionCompensationData Serialize()
        {
            // Always returns an empty record with a null Message, so the next load finds nothing
            // pending.
            return new SaveConversionCompensationData();
        }

        public override bool Deserialize(SaveConversionCompensationData save, DateTime lastSaveTime)
        {
            // A null save or a null Message leaves data unchanged, and Gems is ignored in that
            // case.
            if (save?.Message != null)
            {
                data = new SaveConversionMessage
                {
                    Gems = save.Gems,
                    Message = save.Message
                };
            }
            // Reports success in every case, including when nothing was loaded.
            return true;
        }
    }

    /// <summary>
    /// The record is stored under this save key.
    /// </summary>
    [SaveComponent("ConversionCompensation")]
    public class SaveConversionCompensationData : IComponentSave
    {
        public string Message { get; set; }

        public int Gems { get; set; }
    }
}
