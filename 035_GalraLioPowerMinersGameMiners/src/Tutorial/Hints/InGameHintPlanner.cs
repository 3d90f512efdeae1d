/*
 * Shows an idle hint once the player has done nothing for delay seconds. After GameStarted fires,
 * Start subscribes to many gameplay, window and drag signals. Nearly all of them call ResetHint,
 * which cancels the pending ShowHint, schedules a new one delay seconds ahead and clears any hint
 * on screen. ShowHint asks IInGameHintProvider for a hint, injects it and runs it. It keeps the
 * hint as currentHint only if the hint is continuous, so the next reset can clear it. OnDestroy
 * removes the same listeners.
 */
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.PowerMiners.Game.Miners.Crates;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.Shared.Controllers.Modes;
using GalraLio.Shared.Core;
using GalraLio.Shared.Ui;
using GalraLio.Shared.Views.UI;
using LanvoVel.Shared.Ui;

namespace GalraLio.PowerMiners.Game.Miners.Tutorial.Hints
{
    public class InGameHintPlanner : View
    {
        /// <summary>
        /// Idle time in seconds before a hint appears. The inspector limits it to 3–20, and the
        /// default is 10.
        /// </summary>
        [UnityEngine.Range(3f, 20f)][JetBrains.Annotations.EditorAssigned][UnityEngine.SerializeField]
        float delay = 10;

        [Inject]
        public IInjectionBinder Binder { get; set; }

        [Inject]
        public DraggingUiElementStarted DraggingUiElementStarted { get; set; }

        [Inject]
        public DraggingUiElementEnded DraggingUiElementEnded { get; set; }

        [Inject]
        public Views.Game.Tapped Tapped { get; set; }

        [Inject]
        public WindowOpened WindowOpened { get; set; }

        [Inject]
        public WindowClosed WindowClosed { get; set; }

        [Inject]
        public CrateDropped CrateDropped { get; set; }

        [Inject]
        public MinersSwapped MinersSwapped { get; set; }

        [Inject]
        public MinerSpawned MinerSpawned { get; set; }

        [Inject]
        public MinerRecycled MinerRecycled { get; set; }

        [Inject]
        public MinersMerging MinersMerging { get; set; }

        [Inject]
        public MineSwitched MineSwitched { get; set; }
        
        [Inject]
        public MinerMovedToCell MinerMovedToCell { get; set; }

        [Inject]
        public Production.MinerStartedToWork MinerStartedToWork { get; set; }

        [Inject]
        public Production.MinerStoppedWorking MinerStoppedWorking { get; set; }

        [Inject]
        public CarouselSwitching CarouselSwitching { get; set; }

        [Inject]
        public GameStarted GameStarted { get; set; }

        [Inject]
        public IWindowsChecker WindowsChecker { get; set; }

        [Inject]
        public IScheduler Scheduler { get; set; }

        [Inject]
        public ITutorialChecker TutorialChecker { get; set; }

        [Inject]
        public IInGameHintProvider HintProvider { get; set; }

        /// <summary>
        /// The pending ShowHint call, kept so ResetHint can cancel it before it schedules the next
        /// one.
        /// </summary>
        private ScheduledAction hintAction;

        /// <summary>
        /// The continuous hint on screen. While it is non-null, ShowHint will not show another one
        /// until ResetHint clears it.
        /// </summary>
        private InGameHint currentHint;

        /// <summary>
        /// True between drag start and drag end. ShowHint shows nothing while it is set, even
        /// though the drag handlers still restart the timer.
        /// </summary>
        bool isDraggingSomething;

        protected override void Start()
        {
            base.Start();
            // Subscriptions wait for GameStarted, so no hint timer runs before the game starts.
            // The final ResetHint arms the first timer.
            GameStarted.AddListener(() =>
                                    {
                                        MinersSwapped.AddListener(OnAction);
                                        MinersMerging.AddListener(OnAction);
                                        WindowOpened.AddListener(OnAction);
                                        WindowClosed.AddListener(OnAction);
                                        CrateDropped.AddListener(OnCrateDropped);
                                        MinerMovedToCell.AddListener(OnAction);
                                        MinerStartedToWork.AddListener(OnAction);
                                        MinerSpawned.AddListener(OnMinerSpawned);
                                        MinerStoppedWorking.AddListener(OnAction);
                                        CarouselSwitching.AddListener(OnAction);
                                        MinerRecycled.AddListener(OnAction);
                                        Tapped.AddListener(OnAction);
                                        MineSwitched.AddListener(OnAction);
                                        DraggingUiElementStarted.AddListener(OnDragStarted);
                                        DraggingUiElementEnded.AddListener(OnDragEnded);
                                        ResetHint();
                                    });
        }

        void OnDragStarted(UiDraggable obj)
        {
            isDraggingSomething = true;
            ResetHint();
        }

        void OnDragEnded(UiDraggable obj)
        {
            isDraggingSomething = false;
            ResetHint();
        }

        /// <summary>
        /// Present crates do not count as player activity. Any other crate type restarts the timer.
        /// </summary>
        void OnCrateDropped(CrateDroppedArgs args)
        {
            if (args.Crate.Type != CrateType.Present)
            {
                ResetHint();
            }
        }

        /// <summary>
        /// This overload and the generic one let a single handler name attach to signals with one
        /// or two arguments; the arguments are ignored.
        /// </summary>
        void OnAction(object arg1, object arg2)
        {
            ResetHint();
        }

        void OnAction<T>(T arg1)
        {
            ResetHint();
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
            MinersSwapped?.RemoveListener(OnAction);
            MinersMerging?.RemoveListener(OnAction);
            WindowOpened?.RemoveListener(OnAction);
            WindowClosed?.RemoveListener(OnAction);
            CrateDropped?.RemoveListener(OnCrateDropped);
            MinerMovedToCell?.RemoveListener(OnAction);
            MinerStartedToWork?.RemoveListener(OnAction);
            MinerSpawned?.RemoveListener(OnMinerSpawned);
            MinerStoppedWorking?.RemoveListener(OnAction);
            CarouselSwitching?.RemoveListener(OnAction);
            MinerRecycled?.RemoveListener(OnAction);
            Tapped?.RemoveListener(OnAction);
            MineSwitched?.RemoveListener(OnAction);
            DraggingUiElementStarted?.RemoveListener(OnDragStarted);
            DraggingUiElementEnded?.RemoveListener(OnDragEnded);
        }

        /// <summary>
        /// A crate opened manually counts as activity and resets the hint. Any other spawn
        /// schedules one more ShowHint delay seconds later; that call is not stored in hintAction,
        /// so ResetHint does not cancel it.
        /// </summary>
        void OnMinerSpawned(MinerSpawnedArgs args)
        {
            if (args.CrateOpenedManually)
            {
                ResetHint();
            }
            else
            {
                Scheduler.ScheduleIn(System.TimeSpan.FromSeconds(delay), ShowHint);
            }
        }

        void ResetHint()
        {
            hintAction?.Cancel();
            hintAction = Scheduler.ScheduleIn(System.TimeSpan.FromSeconds(delay), ShowHint);

            currentHint?.Reset();
            currentHint = null;
        }

        void ShowHint()
        {
            // If a tutorial is running, a continuous hint is already shown, a window is open or a
            // drag is in progress, the hint is skipped, not rescheduled. The next ResetHint arms
            // the timer again.
            if (TutorialChecker.IsAnyTutorialRunning || currentHint != null || WindowsChecker.IsAnyWindowsOpened || isDraggingSomething)
            {
                return;
            }

            var hint = HintProvider.GetHint();

            if (hint is null)
            {
                return;
            }

            // The provider creates hints with new, so their [Inject] properties must be filled
            // here before Execute uses them.
            Binder.injector.Inject(hint);

            hint.Execute();
            // Hints that are not continuous, such as the waving hint, are not tracked and are
            // never reset.
            if (hint.IsContinuous)
            {
                currentHint = hint;
            }
        }
    }
}
