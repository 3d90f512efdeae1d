/*
 * Shows a trail effect on a miner while it works and the current mine has double income active.
 * The MinerView's StartedWorking and FinishedWorking events add or remove the trail when the bonus
 * is active on the current mine. The DoubleIncomeStatusChanged signal adds or removes it mid-work
 * when the bonus toggles. The trail is at most one instance of trailPrefab, parented to this
 * object.
 */
using GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Logic;
using GalraLio.PowerMiners.Game.Miners.Views;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.DoubleIncome
{
    [RequireComponent(typeof(MinerView))]
    public class DoubleIncomeTrailSwitcher : strange.extensions.mediation.impl.View
    {
        [SerializeField]
        private GameObject trailPrefab;

        [Inject]
        public IDoubleIncomeProvider DoubleIncomeProvider { get; set; }

        [Inject]
        public IMinesManager MinesManager { get; set; }

        [Inject] public DoubleIncomeStatusChanged DoubleIncomeStatusChanged { get; set; }

        private GameObject trail;
        private MinerView minerView;

        protected override void Awake()
        {
            base.Awake();
            // The view events are hooked in Awake, while the status signal is hooked in Start.
            minerView = GetComponent<MinerView>();
            minerView.StartedWorking += OnStartedWorking;
            minerView.FinishedWorking += OnFinishedWorking;
        }

        private void OnFinishedWorking()
        {
            // If the bonus ended mid-work, the status signal already removed the trail.
            // RemoveTrail also tolerates a missing trail.
            if (DoubleIncomeProvider.GetStateAt(MinesManager.GetCurrentMine()).IsActive)
            {
                RemoveTrail();
            }
        }

        private void OnStartedWorking()
        {
            if (DoubleIncomeProvider.GetStateAt(MinesManager.GetCurrentMine()).IsActive)
            {
                AddTrail();
            }
        }

        protected override void Start()
        {
            base.Start();
            DoubleIncomeStatusChanged.AddListener(OnDoubleIncomeStatusChanged);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            DoubleIncomeStatusChanged?.RemoveListener(OnDoubleIncomeStatusChanged);
            minerView.StartedWorking -= OnStartedWorking;
            minerView.FinishedWorking -= OnFinishedWorking;
        }

        private void OnDoubleIncomeStatusChanged(Mine mine, bool status)
        {
            // This is a reference comparison against the current mine, so signals for other mines
            // are skipped.
            if (mine != MinesManager.GetCurrentMine())
            {
                return;
            }

            // An idle miner gets no trail now. It gets one at its next StartedWorking if the bonus
            // is still active.
            if (!minerView.Miner.IsWorking)
            {
                return;
            }

            if (status)
            {
                AddTrail();
            }
            else
            {
                RemoveTrail();
            }
        }

        private void AddTrail()
        {
            // This keeps to a single trail when StartedWorking and an activation signal both call
            // AddTrail.
            if (trail)
            {
                return;
            }

            trail = Instantiate(trailPrefab, transform);
            var trailEffect = trail.GetComponentInChildren<TrailRenderer>();
            if (trailEffect)
            {
                // Both ends take the portrait colour, so the trail has no colour gradient.
                trailEffect.startColor = trailEffect.endColor = minerView.Portrait.Color;
            }
        }

        private void RemoveTrail()
        {
            if (trail)
            {
                Destroy(trail.gameObject);
                // Clearing the reference lets the next AddTrail create a fresh instance.
                trail = null;
            }
        }
    }
}
