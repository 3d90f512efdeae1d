/*
 * Shows bonus effects and spawns offer balloons under its own transform. Activation and
 * deactivation signals keep two collections in step: effects records each shown bonus with its
 * scope, and visuals maps each bonus to its live effect instance. On a scope change every live
 * visual is destroyed and rebuilt from effects for the new scope plus global ones. A balloon
 * proposal creates a balloon that either flies the path or slides in to a fixed spot.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses.Views
{
    public class BonusesView : View
    {
        [SerializeField]
        [EditorAssigned]
        private List<BonusVisualEffect> effectPrefabs;
        [SerializeField]
        [EditorAssigned]
        private BonusBalloonView balloonPrefab;
        [SerializeField]
        [EditorAssigned]
        private List<Transform> path;
        [SerializeField]
        private Transform staticPosition;
        [SerializeField]
        [Range(10, 30)]
        [EditorAssigned]
        private float flyDuration;
        [Inject]
        public BalloonOfferProposed BalloonOfferProposed { get; set; }
        [Inject]
        public BonusActivated BonusActivated { get; set; }
        [Inject]
        public BonusDeactivated BonusDeactivated { get; set; }
        [Inject]
        public ParametersScopeChanged ParametersScopeChanged { get; set; }
        [Inject]
        public IParametersScopeProvider ScopeProvider { get; set; }
        /// <summary>
        /// Holds only bonuses that had a matching prefab and were in the current or global scope
        /// when activated; scope switches read it to respawn visuals.
        /// </summary>
        private readonly List<(Bonus bonus, GameParametersScope scope)> effects = new List<(Bonus, GameParametersScope)>();
        
        /// <summary>
        /// Only bonuses whose effect exists right now; a bonus can stay in effects without an entry
        /// here after a scope switch.
        /// </summary>
        private readonly IDictionary<Bonus, BonusVisualEffect> visuals = new Dictionary<Bonus, BonusVisualEffect>();
        protected override void Start()
        {
            base.Start();
            BalloonOfferProposed.AddListener(OnBalloonProposed);
            BonusActivated.AddListener(TryShowVisualEffect);
            BonusDeactivated.AddListener(TryCompleteVisualEffect);
            ParametersScopeChanged.AddListener(OnScopeSwitched);
        }
        private void OnScopeSwitched(GameParametersScope scope)
        {
            // Each instance is completed inside the loop and the dictionary cleared only
            // afterwards, since changing it during enumeration would throw.
            foreach (var b in visuals.Keys)
            {
                visuals[b].Complete();
            }
            visuals.Clear();
            foreach (var (bonus, effectScope) in effects)
            {
                // Example: a bonus recorded under Global respawns after every switch, while one
                // under another scope returns only when that scope becomes current again.
                if (ReferenceEquals(effectScope, scope) || ReferenceEquals(effectScope, GameParametersScope.Global))
                {
                    var prefab = effectPrefabs.FirstOrDefault(effect => effect.BonusType == bonus.Type);
                    if (prefab != null)
                    {
                        visuals.Add(bonus, Instantiate(prefab, transform));
                    }
                }
            }
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            BalloonOfferProposed?.RemoveListener(OnBalloonProposed);
            BonusActivated?.RemoveListener(TryShowVisualEffect);
            BonusDeactivated?.RemoveListener(TryCompleteVisualEffect);
            ParametersScopeChanged?.RemoveListener(OnScopeSwitched);
        }
        private void TryShowVisualEffect(Bonus bonus, GameParametersScope scope)
        {
            var effect = effectPrefabs.FirstOrDefault(e => e.BonusType == bonus.Type);
            // A bonus for a scope other than the current one is neither recorded nor shown.
            if (!ReferenceEquals(ScopeProvider.CurrentScope, scope) && !ReferenceEquals(scope, GameParametersScope.Global))
            {
                return;
            }
            if (effect == null)
            {
                return;
            }
            effects.Add((bonus, scope));
            // Dictionary.Add throws if this bonus already has a visual.
            visuals.Add(bonus, Instantiate(effect, transform));
        }
        private void TryCompleteVisualEffect(Bonus bonus, GameParametersScope scope)
        {
            // A default tuple with a null bonus means this bonus was never recorded, so there is
            // nothing to complete.
            if (effects.FirstOrDefault(e => ReferenceEquals(e.bonus, bonus)).bonus == null)
            {
                return;
            }
            // The visual may be absent after a scope switch removed it; the record is still
            // dropped below.
            if (visuals.TryGetValue(bonus, out var visual))
            {
                visual?.Complete();
            }
            visuals.Remove(bonus);
            effects.RemoveAll(tuple => ReferenceEquals(tuple.bonus, bonus));
        }
        private void OnBalloonProposed(BalloonOffer offer, bool animate)
        {
            var balloon = Instantiate(balloonPrefab, transform);
            balloon.InitWith(offer);
            if (animate)
            {
                // Duration in seconds, limited to 10 to 30 by the inspector range.
                balloon.Fly(path, flyDuration);
                return;
            }
            balloon.transform.position = staticPosition.position;
            // From makes path[0] the start, so the balloon moves over 1.4 seconds from the path
            // start to the static position.
            balloon.transform.DOMove(path[0].position, 1.4f).From();
        }
    }
}
