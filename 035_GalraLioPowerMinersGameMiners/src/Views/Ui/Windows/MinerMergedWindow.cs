/*
 * Plays the merge animation, in which two miners one level below the new one run together and are
 * replaced by the merged miner. It then shows the new miner's name, production and speed bars, and
 * any prize currencies. Prepare hides the animated parts, clones the old miner portrait and builds
 * one DOTween sequence that drives the whole reveal. It also subscribes to the window open and
 * close signals, which BeforeClosing removes. Prizes passed in the options are listed during the
 * reveal and granted through the rewarder in BeforeClosing. MergedMinerAppeared is dispatched at
 * the moment the merged miner becomes visible.
 */
using System.Collections.Generic;
using DG.Tweening;
using JetBrains.Annotations;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.PowerMiners.Game.Miners.Collections;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.Shared.Localization;
using GalraLio.Core.Wallet.Views;
using GalraLio.Shared.Ui.Components;
using GalraLio.Shared.Utils.Amounts;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows
{

    public class MinerMergedViewModel : WindowViewModel
    {

    }

    [WindowMeta("MinerMergedWindow")]
    public class MinerMergedWindow : Window<MinerMergedOptions>
    {
        /// <summary>
        /// Passed along with the prize currencies both when they are listed and when they are
        /// granted.
        /// </summary>
        private const string RewardInfo = "NewMiner";
        
        [Header("Animated components")]
        [SerializeField, EditorAssigned] private GameObject shine;
        [SerializeField, EditorAssigned] private MinerPortraitSwitcher mergedMiner;
        [SerializeField, EditorAssigned] private MinerPortraitSwitcher oldMiner;
        [SerializeField, EditorAssigned] private GameObject tapToClose;
        [SerializeField, EditorAssigned] private GameObject ribbon;
        [SerializeField, EditorAssigned] private TMPro.TMP_Text minerName;
        [SerializeField, EditorAssigned] private GameObject prizeForMerge;
        [SerializeField, EditorAssigned] private Slider productionSlider;
        [SerializeField, EditorAssigned] private Slider speedSlider;
        [SerializeField] private GameObject boomParticles;

        [Header("Window parts")]
        [SerializeField, EditorAssigned] private CurrenciesList currenciesList;
        
        [Inject]
        public IRewarder Rewarder { get; set; }
        
        [Inject]
        public IMinersCollection Collection { get; set; }
        
        [Inject]
        public MiningConfig Config { get; set; }
        
        [Inject]
        public IMinesManager MinesManager { get; set; }

        protected override MinerMergedOptions DefaultOptions => new MinerMergedOptions();

        [Inject]
        public UiBuilder UiBuilder { get; set; }
        
        [Inject]
        public MergedMinerAppeared MergedMinerAppeared { get; set; }

        [Inject]
        public WindowOpened WindowOpened { get; set; }

        [Inject]
        public WindowClosed WindowClosed { get; set; }
        
        protected override void BeforeClosing()
        {
            WindowOpened?.RemoveListener(OnWindowOpened);
            WindowClosed?.RemoveListener(OnWindowClosed);
            mergedMiner.gameObject.SetActive(false);
            // Prizes are granted only when the options carried a prize list, the same check that
            // decided whether the prize panel was shown.
            if (Options.Prizes != null)
            {
                currenciesList.GiveAllCurrencies(Rewarder, RewardInfo);
            }
        }

        protected override void Prepare()
        {
            prizeForMerge.SetActive(false);
            mergedMiner.gameObject.SetActive(false);
            minerName.gameObject.SetActive(false);
            shine.SetActive(false);
            tapToClose.SetActive(false);
            ribbon.SetActive(false);
            productionSlider.gameObject.SetActive(false);
            speedSlider.gameObject.SetActive(false);

            oldMiner.CurrentMine = MinesManager.GetCurrentMine().Index;

            MinerPortraitSwitcher minerCopy = 
                Instantiate(oldMiner, oldMiner.transform.parent);
            // Both portraits show the level before the merge; for example, a merged level 5 miner
            // is animated as two level 4 miners.
            minerCopy.Level = oldMiner.Level = Options.Miner.Level - 1;
            minerCopy.CurrentMine = oldMiner.CurrentMine;

            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(0.3f);
            sequence.AppendCallback(() =>
            {
                minerCopy.Portrait.Run();
                minerCopy.Portrait.TurnLeft();
                oldMiner.Portrait.Run();
            });
            // From(true) makes each move relative: oldMiner starts 250 units left of its placed
            // position, the copy starts 250 units right, and both slide back over one second. The
            // Insert at 0.3 lets the two moves run together from 0.3 s to 1.3 s.
            sequence.Append(oldMiner.transform.DOLocalMoveX(-250f, 1f).From(true).SetEase(Ease.OutBack));
            sequence.Insert(0.3f, minerCopy.transform.DOLocalMoveX(250f, 1f).From(true).SetEase(Ease.OutBack));
            // Runs at 1.3 s, when the two portraits meet.
            sequence.AppendCallback(() =>
            {
                // Unity defers Destroy to the end of the frame, so oldMiner.CurrentMine can still
                // be read a few lines below.
                Destroy(minerCopy.gameObject);
                Destroy(oldMiner.gameObject);
                shine.SetActive(true);
                mergedMiner.gameObject.SetActive(true);
                mergedMiner.CurrentMine = oldMiner.CurrentMine;
                mergedMiner.Level = Options.Miner.Level;
                boomParticles.SetActive(true);

                MergedMinerAppeared.Dispatch();

                mergedMiner.Portrait.Greet(false);
                ribbon.SetActive(true);
                minerName.SetText(mergedMiner.Portrait.Name);
                minerName.gameObject.SetActive(true);
                
                ShowProductionSpeedSlider();

                if (Options.Prizes != null)
                {
                    prizeForMerge.SetActive(true);
                    currenciesList.UpdateWith(Options.Prizes, Rewarder, RewardInfo);
                }
            });
            // Tap-to-close appears 1.5 s after the reveal, which is 2.8 s into the sequence.
            sequence.AppendInterval(1.5f);
            sequence.AppendCallback(() =>
            {
                tapToClose.SetActive(true);
            });

            WindowOpened.AddListener(OnWindowOpened);
            WindowClosed.AddListener(OnWindowClosed);
        }

        private void OnWindowClosed(Window window)
        {
        }

        private void OnWindowOpened(Window window)
        {
        }

        
        private void ShowProductionSpeedSlider()
        {
            float duration = 0.7f;
            // The mine index comes from the miner's own cell, not from the mines manager used for
            // the portraits.
            int mineIndex = Options.Miner.Cell.Mine.Index;
            MinerConfig minerConfig = Config.ConfigForMiner(Options.Miner);
            
            productionSlider.gameObject.SetActive(true);

            // The production bar shows the level's place between 1 and the mine's maximum level;
            // with a maximum of 10, level 4 gives 3/9, about 0.33. InverseLerp clamps values
            // outside the range to 0 or 1.
            productionSlider.DOValue(
                Mathf.InverseLerp(1, Config.MinerMaxLevel(mineIndex), minerConfig.Level), duration);

            productionSlider.GetComponentInChildren<TMPro.TMP_Text>()
                .SetText(L10n.Localize("windowMinerUnlockedProduction", ((Amount)minerConfig.Performance).ToString()));

            speedSlider.gameObject.SetActive(true);

            // The speed bar places this miner's speed between the level 1 speed and the
            // maximum-level speed of the same mine.
            speedSlider.DOValue(
                Mathf.InverseLerp(
                    Config.ConfigForMinerLevel(1, mineIndex).Speed, 
                    Config.ConfigForMinerLevel(Config.MinerMaxLevel(mineIndex), mineIndex).Speed,
                    minerConfig.Speed),
                duration);

            speedSlider.GetComponentInChildren<TMPro.TMP_Text>()
                .SetText(L10n.Localize("windowMinerUnlockedSpeed", minerConfig.Speed));
        }
    }

    public class NewMinerUnlockedWindowClosed : Signal
    {
    }

    /// <summary>
    /// Dispatched by MinerMergedWindow when the merged miner is revealed.
    /// </summary>
    public class MergedMinerAppeared : Signal
    {
    }

    public class MinerMergedOptions : IWindowOptions
    {
        public Miner Miner { get; set; }
        /// <summary>
        /// If Prizes is left null, the prize panel stays hidden and nothing is granted on close.
        /// </summary>
        public List<ICurrency> Prizes { get; set; }
    }
}
