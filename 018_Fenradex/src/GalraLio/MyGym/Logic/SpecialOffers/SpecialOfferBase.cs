/*
 * Runs a special offer's lifecycle as a state machine driven by triggers. Start sets up
 * subscriptions for the current state: in Waiting the offer listens to its conditions, in
 * Activated to its limit. Once every condition has triggered, the offer moves to Pending and
 * raises ActivationRequested. ApproveActivation then moves it to Activated, which subscribes to
 * the limit. The limit firing makes the offer Outdated and Purchase makes it Purchased, and both
 * raise OfferComplete. Each state change dispatches the state-changed signal, plus the activated
 * signal on activation or the deactivated signal on completion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenradex.SpecialOffers.Logic;
using GalraLio.Core.Shop.Store;
using GalraLio.MyGym.Logic.Common.Triggers;
using GalraLio.Utils;
using strange.extensions.injector.api;
using UnityEngine;

namespace GalraLio.MyGym.Logic.SpecialOffers
{
    public abstract class SpecialOfferBase
    {        
        [Inject] public IInjectionBinder                  Binder                   { get; set; }
        [Inject] public SpecialOfferStateChanged          SpecialOfferStateChanged { get; set; }
        [Inject] public SpecialOfferActivated             SpecialOfferActivated    { get; set; }
        [Inject] public SpecialOfferDeactivated           SpecialOfferDeactivated  { get; set; }
        [Inject] public IInAppStore     IapStore                 { get; set; }

        public abstract string Id { get; }
        public abstract string ViewId { get; }
        public abstract OfferType Type { get; }
        public abstract string MaxVersion { get; }
        public abstract string MinVersion { get; }
        public abstract Trigger Limit { get; }
        public abstract List<Trigger> Conditions { get; }
        public SpecialOfferState State { get; private set; }

        public bool IsActive    => State == SpecialOfferState.Activated;
        public bool IsPending   => State == SpecialOfferState.Pending;
        public bool IsSuspended => State == SpecialOfferState.Suspended;
        public bool IsCompleted => State == SpecialOfferState.Outdated || State == SpecialOfferState.Purchased;

        /// <summary>
        /// Compares the running application version with the optional bounds. A null bound is
        /// skipped, and both bounds are inclusive, so a build exactly at MinVersion or MaxVersion
        /// is available.
        /// </summary>
        public bool IsAvailableForThisBuild
        {
            get
            {
                var version = new ExtendedVersion(Application.version).ToVersion();
                if (MaxVersion != null && version > new Version(MaxVersion)) return false;
                if (MinVersion != null && version < new Version(MinVersion)) return false;

                return true;
            }
        }
        
        protected SpecialOfferBase(SpecialOfferState state)
        {
            State = state;
        }

        protected void InvokeActivationRequested()
        {
            ChangeState(SpecialOfferState.Pending);
            ActivationRequested?.Invoke(this);
        }

        protected void InvokeOfferComplete()
        {
            OfferComplete?.Invoke(this);
        }
        
        public void ApproveActivation() => ChangeState(SpecialOfferState.Activated);
        public void Suspend()           => ChangeState(SpecialOfferState.Suspended);
        /// <summary>
        /// Returning to Waiting resubscribes to the conditions through OnStateChanged.
        /// </summary>
        public void Unsuspend()       => ChangeState(SpecialOfferState.Waiting);

        public void Purchase()
        {
            Limit.Dispose();
            ChangeState(SpecialOfferState.Purchased);
            InvokeOfferComplete();
        }

        public void Start() => OnStateChanged();

        private void OnStateChanged()
        {
            switch (State)
            {
                case SpecialOfferState.Waiting:
                    SubscribeTo(Conditions, OnConditionTriggered);
                    break;
                case SpecialOfferState.Activated:
                    SubscribeTo(new List<Trigger> { Limit }, OnLimitExceeded);
                    break;
            }
        }

        private void ChangeState(SpecialOfferState state)
        {
            State = state;
            // State is assigned first, so OnStateChanged subscribes for the new state before the
            // signals report it.
            OnStateChanged();
            SpecialOfferStateChanged.Dispatch(this, State);

            if (state == SpecialOfferState.Activated) SpecialOfferActivated.Dispatch(this);
            if (state == SpecialOfferState.Purchased || state == SpecialOfferState.Outdated)
                SpecialOfferDeactivated.Dispatch(this);
        }
        
        private void OnConditionTriggered()
        {
            // Runs after each condition fires, and passes only when the last unfired condition
            // fires.
            if (Conditions.All(trigger => trigger.HasTriggered))
            {
                foreach (var trigger in Conditions)
                {
                    trigger.Dispose();
                    trigger.Triggered -= OnConditionTriggered;
                }

                InvokeActivationRequested();
            }
        }

        private void OnLimitExceeded()
        {
            Limit.Dispose();
            Limit.Triggered -= OnLimitExceeded;
            ChangeState(SpecialOfferState.Outdated);
            InvokeOfferComplete();
        }

        private void SubscribeTo(List<Trigger> triggers, Action onTriggered)
        {
            foreach (var trigger in triggers)
            {
                trigger.Prepare(Binder);
                trigger.Triggered += onTriggered;
            }

            // Every handler is attached before any Check, so a condition already met when checked
            // still reaches the handler. With an empty list nothing is checked, so the handler is
            // never called.
            triggers.ForEach(trigger => trigger.Check());
        }

        /// <summary>
        /// Clears every Triggered handler on the conditions and the limit, including outside
        /// subscribers, and leaves State unchanged.
        /// </summary>
        public void Dispose()
        {
            foreach (var trigger in Conditions)
            {
                trigger.Reset();
            }

            Limit.Reset();
        }
        
        public event Action<SpecialOfferBase> ActivationRequested;
        public event Action<SpecialOfferBase> OfferComplete;
    }
}
