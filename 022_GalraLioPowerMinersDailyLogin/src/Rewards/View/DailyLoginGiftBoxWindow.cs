/*
 * Bindable gift box window that plays a chest-opening animation and then reveals its contents.
 * Options from the caller supply the item entries, an optional mine and miner level, and a
 * callback to run before closing. OpenGiftBox starts a coroutine that triggers the animator, waits
 * Delay seconds, and fills Items. It also spawns a miner portrait under the Miner transform and
 * sets HasMiner so bindings can show it. Every property setter, including the injected services,
 * raises PropertyChanged only on a real change.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using GalraLio.PowerMiners.Game.Miners.Collections;
using GalraLio.PowerMiners.Game.Miners.Views;
using LanvoVel.Shared.Strange;
using LanvoVel.Shared.Ui;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.DailyLogin.Rewards.View
{
    [Binding]
    public sealed class DailyLoginGiftBoxWindow : Window<DailyLoginGiftBoxWindowOptions>, INotifyPropertyChanged
    {
        [Inject]
        public IMinerViewProvider MinerViewProvider
        {
            private get { return _minerViewProvider; }
            set
            {
                if (Equals(_minerViewProvider, value))
                    return;

                _minerViewProvider = value;
                OnPropertyChanged();
            }
        }

        [Inject]
        public ICoroutineProvider CoroutineProvider
        {
            private get { return _coroutineProvider; }
            set
            {
                if (Equals(_coroutineProvider, value))
                    return;

                _coroutineProvider = value;
                OnPropertyChanged();
            }
        }

        [Inject]
        public IMinersCollection Collection
        {
            get => _collection;
            set
            {
                if (Equals(_collection, value))
                    return;

                _collection = value;
                OnPropertyChanged();
            }
        }

        public override bool CloseOnBackgroundClick
        {
            get
            {
                return true;
            }
        }

        protected override DailyLoginGiftBoxWindowOptions DefaultOptions
        {
            get
            {
                return new DailyLoginGiftBoxWindowOptions();
            }
        }

        [Binding]
        public ObservableList<DailyLoginGiftBoxItem> Items
        {
            get { return _items; }
            private set
            {
                if (Equals(_items, value))
                    return;

                _items = value;
                OnPropertyChanged();
            }
        }

        [Binding]
        public bool HasMiner
        {
            get
            {
                return _hasMiner;
            }
            private set
            {
                if (_hasMiner == value)
                    return;

                _hasMiner = value;
                OnPropertyChanged();
            }
        }

        [SerializeField]
        private Animator Animator = null;

        [SerializeField]
        private Transform Miner = null;

        /// <summary>
        /// Seconds to wait after the open trigger before contents appear, so they show once the
        /// chest animation has played.
        /// </summary>
        [SerializeField]
        private float Delay = 1.3f;

        /// <summary>
        /// The trigger name is hashed once per window, so SetTrigger avoids a string lookup on each
        /// call.
        /// </summary>
        private readonly int ChestOpen = Animator.StringToHash("OpenChest");
        private IMinerViewProvider _minerViewProvider;
        private ICoroutineProvider _coroutineProvider;
        private IMinersCollection _collection;

        private System.Action beforeClosing;

        /// <summary>
        /// The callback is copied out of Options here so that BeforeClosing can invoke it when the
        /// window shuts.
        /// </summary>
        protected override void Prepare()
        {
            beforeClosing = Options.BeforeClosing;
        }

        /// <summary>
        /// The base step runs first, then the caller's callback; a null callback is skipped.
        /// </summary>
        protected override void BeforeClosing()
        {
            base.BeforeClosing();
            beforeClosing?.Invoke();
        }

        [Binding]
        public void OpenGiftBox()
        {
            CoroutineProvider.StartCoroutine(OpenGiftBoxRoutine());
        }

        /// <summary>
        /// The coroutine runs on the injected provider rather than on this component. Contents are
        /// added only after the delay, and an empty or null item list adds nothing.
        /// </summary>
        private System.Collections.IEnumerator OpenGiftBoxRoutine()
        {
            Animator.SetTrigger(ChestOpen);
            yield return new WaitForSeconds(Delay);
            if (Options.Items != null && Options.Items.Any())
            {
                Items.AddRange(Options.Items);
            }

            // A portrait needs both values, because the miner id is looked up by mine and level.
            // If either is missing, HasMiner stays false.
            if (Options.MinerLevel != null)
            {
                if (Options.MineId != null)
                {
                    string id = Collection.GetMinerId(Options.MineId.Value, Options.MinerLevel.Value);
                    MinerViewProvider.SpawnPortrait(id, Miner);
                    HasMiner = true;
                }
            }
        }

        /// <summary>
        /// Items starts as an empty list, so OpenGiftBoxRoutine can append to it without a null
        /// check.
        /// </summary>
        private bool _hasMiner = false;
        private ObservableList<DailyLoginGiftBoxItem> _items = new ObservableList<DailyLoginGiftBoxItem>();

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
