/*
 * Builds balloon offers by drawing a weighted random variant from the balloon config, and tracks
 * the bonuses that come from accepted offers until they deactivate. The variants are loaded into
 * the weighted map only when GameStarted fires, so Generate depends on that signal having run
 * first. Accepting a bonus offer adds its bonus to the active list, which makes IsReadyToGenerate
 * false. The BonusDeactivated listener removes the bonus again and raises ReadyToPropose. A
 * variant with no bonus becomes a coins offer worth the current mine's income over the variant's
 * seconds; otherwise the bonus is prepared and wrapped, and every offer is injected before it is
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Logic;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Shared.Wallet.Currencies.Rewards;
using GalraLio.Utils;
using LanvoVel.Shared.Utils;
using UnityEngine;
using Random = System.Random;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    /// <summary>
    /// Генерирует BalloonOffer из Config.Balloon.Variants
    /// BalloonOffer это описание в сторону визуала
    /// WeightedBalloonOffer это описание в сторону структуры
    /// </summary>
    internal class BalloonOfferGenerator : IBalloonOfferGenerator
    {
        [Inject] public IInjectionBinder Binder { get; set; }
        [Inject] public IMinesManager MinesManager { get; set; }
        [Inject] public IGameParameterProvider GameParameterProvider { get; set; }
        [Inject] public IMineIncomeInPeriodCalculator MineIncomeCalculator { get; set; }

        
        [Inject] public MiningConfig Config { get; set; }
        [Inject] public BonusDeactivated BonusDeactivated { get; set; }
        
        [Inject] public GameStarted GameStarted { get; set; }
        
        private readonly List<Bonus> activeInGameBonuses = new List<Bonus>();

        /// <summary>
        /// The seed is Time.time cast to int, which truncates it, so for example 2.9 seconds of
        /// play gives seed 2.
        /// </summary>
        private readonly IProbabilityMap<WeightedBalloonOffer> bonusesVariants = new WeightedMap<WeightedBalloonOffer>(new Random((int) Time.time));
        
        /// <summary>
        /// True only while no bonus from an accepted offer is still active, so refused offers and
        /// coins offers never block generation.
        /// </summary>
        public bool IsReadyToGenerate => !activeInGameBonuses.Any();
        
        public event Action ReadyToPropose;
        
        [PostConstruct]
        public void Init()
        {
            // The map stays empty and deactivations go unobserved until GameStarted is dispatched.
            GameStarted.AddListener(() =>
            {
                foreach (var variant in Config.Balloon.Variants)
                {
                    if (variant.Bonus != null)
                    {
                        // Bonus configs are injected in place so that PrepareBonus, called later
                        // in Generate, has its dependencies.
                        Binder.injector.Inject(variant.Bonus, false);
                    }
                    bonusesVariants.Add(variant, variant.Weight);
                }
                
                BonusDeactivated.AddListener(OnBonusDeactivated);
            });
        }

        /// <summary>
        /// Only bonuses that came from accepted balloon offers are tracked, so deactivating any
        /// other bonus is ignored and does not raise ReadyToPropose.
        /// </summary>
        private void OnBonusDeactivated(Bonus bonus, GameParametersScope scope)
        {
            if (activeInGameBonuses.Contains(bonus))
            {
                activeInGameBonuses.Remove(bonus);
                ReadyToPropose?.Invoke();
            }
        }

        /// <summary>
        /// Only bonus offers are recorded, so accepting a coins or gems offer leaves the generator
        /// ready.
        /// </summary>
        public void OnOfferAccepted(BalloonOffer offer)
        {
            if (offer is BonusBalloonOffer bonusOffer)
            {
                activeInGameBonuses.Add(bonusOffer.Bonus);
            }
        }

        /// <summary>
        /// A refusal changes no state, and the generator stays ready.
        /// </summary>
        public void OnOfferRefused(BalloonOffer offer)
        {
        }

        public BalloonOffer Generate()
        {
            BalloonOffer offer;
            var variants = bonusesVariants;
            // While the mine's merged maximum is below the configured level, only variants with a
            // nonzero coin-income duration can be drawn. For example, a threshold of 5 with a
            // merged maximum of 3 applies the filter.
            if (MinesManager.GetCurrentMine().MergedMaximum < Config.Balloon.MinLevelForRandomContent)
            {
                variants = bonusesVariants.Where(weightedBalloonOffer => weightedBalloonOffer.SecondsOfCoinsIncome != 0);
            }   
            var variant = variants.Get();
            // For a coins variant, SecondsOfCoinsIncome of 60 gives whatever income the calculator
            // returns for one minute of the current mine.
            if (variant.Bonus == null)
            {
                offer = new CoinsBalloonOffer(MineIncomeCalculator.CalculateIncomeIn(TimeSpan.FromSeconds(variant.SecondsOfCoinsIncome)));
            }
            else
            {
                offer = new BonusBalloonOffer(variant.Bonus.PrepareBonus(GameParameterProvider));
            }
            // Injection gives the offer its BonusActivator or Rewarder, which Accept needs.
            Binder.injector.Inject(offer, false);
            
            return offer;
        }
    }

    /// <summary>
    /// The visual side of a balloon: subclasses supply Placement, Id and Accept, and may opt into
    /// AutoGive or a giving animation.
    /// </summary>
    public abstract class BalloonOffer
    {
        public abstract void Accept();
        
        public virtual bool AutoGive { get; } = false;
        
        public virtual bool HasGivingAnimation { get; } = false;
        
        public virtual string Name { get; } = "";
        
        public abstract string Placement { get; }
        
        public abstract string Id { get; }
    }
    
    public class BonusBalloonOffer : BalloonOffer
    {
        [Inject] public IBonusActivator BonusActivator { get; set; }

        public Bonus Bonus { get;  }
        public override bool HasGivingAnimation { get; } = true;

        public override string Name { get => Bonus.Name(); }

        public BonusBalloonOffer(Bonus bonus)
        {
            Bonus = bonus;
        }

        public override void Accept()
        {
            BonusActivator.ActivateNow(Bonus);
        }
        
        /// <summary>
        /// Placement is "Balloon_Earning" when Bonus.Type equals the enum's default value, and
        /// "Balloon_Miners" for any other type.
        /// </summary>
        public override string Placement => Bonus.Type != default(BonusType) ? "Balloon_Miners" : "Balloon_Earning";
        
        public override string Id => $"Bonus.{Bonus.Type}";
    }
    
    public class CoinsBalloonOffer : BalloonOffer
    {
        private readonly CurrencyReward reward;

        [Inject] public IRewarder Rewarder { get; set; }

        /// <summary>
        /// The amount is converted to IdleCoins here, so the reward is fixed when the offer is
        /// generated, not when it is accepted.
        /// </summary>
        public CoinsBalloonOffer(Amount amount)
        {
            reward = new CurrencyReward(amount.Of<IdleCoins>(), "CoinsBalloonOffer");
        }

        /// <summary>
        /// Coins offers are marked for automatic giving, unlike bonus offers.
        /// </summary>
        public override bool AutoGive => true;
        public override string Id => "Bonus.Coins";

        public override void Accept()
        {
            Rewarder.GiveReward(reward);
        }

        public override string Placement => "Balloon_Coins";
    }

    public class GemsBalloonOffer : BalloonOffer
    {
        public override string Id => "Bonus.Gems";

        public override void Accept()
        {
        }

        public override string Placement => "Balloon_Gems";
    }
}
