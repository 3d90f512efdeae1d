/*
 * Keeps the registry of tutorials, starts each one when its condition checker reports ready, and
 * saves which tutorial ids are finished and which one is running. Deserialize drops finished
 * tutorials from the registry and remembers the one running at save time. Start injects the rest
 * and subscribes their checkers. StartTutorial hands a tutorial to the first runner whose CanRun
 * accepts it and marks it current, and CompleteTutorial clears current and records the id. While
 * TutorialsFeature is unavailable, a triggered tutorial is recorded as finished without running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using strange.extensions.signal.impl;
using GalraLio.PowerMiners.Tutorial.Logic.Feature;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable;
using GalraLio.Shared.Core;
using GalraLio.Shared.Data;
using GalraLio.MyGym.Logic.Core.Saves;
using Fenradex.Core.Features;
using GalraLio.Shared.Saves.Data.Components;
using UnityEngine;
using Object = UnityEngine.Object;

namespace GalraLio.PowerMiners.Tutorial.Logic
{
    class Tutor : SaveableComponent<TutorialSaveData>, ITutor, ITutorialChecker
    {
        [Inject] 
        public ChangeSaveBehaviour ChangeSaveBehaviour { get; set; }
        
        [Inject]
        public IFeatureSet FeatureSet { get; set; }
        
        public bool IsAnyTutorialRunning => current != null;

        private readonly List<ITutorialRunner> runners = new List<ITutorialRunner>();
        private readonly List<ITutorialConditionChecker> checkers = new List<ITutorialConditionChecker>();
        /// <summary>
        /// Not readonly because Deserialize replaces it with a filtered list.
        /// </summary>
        private List<ITutorial> tutorials = new List<ITutorial>();
        private readonly List<string> completedTutorials = new List<string>();

        private ITutorial unfinishedTutorial;
        private ITutorial current;

        public override void Prepare()
        {
            base.Prepare();
            // StartTutorial picks the first registered runner that accepts a tutorial, so this one
            // is tried before any runner added later.
            RegisterRunner(new ScriptableTutorialRunner());
        }

        public override async Task Start()
        {
            foreach (var tutorial in tutorials)
            {
                // Injection comes before Prepare and Subscribe so injected members are set when
                // those run.
                Binder.injector.Inject(tutorial);
                tutorial.Prepare();
                
                var checker = tutorial.ConditionChecker;
                Binder.injector.Inject(checker);
                checkers.Add(checker);
                checker.Subscribe();
                checker.OnBecomeReady(StartTutorial);
            }
        }

        public override void CleanUp()
        {
            tutorials.Clear();
        }

        public void StartNeededTutorials()
        {
            // A tutorial interrupted in the last session takes priority and is restarted without
            // consulting any checker.
            if (unfinishedTutorial != null)
            {
                unfinishedTutorial.OnTutorialRestarted();
                StartTutorial(unfinishedTutorial);
                unfinishedTutorial = null;
                return;
            }

            foreach (var checker in checkers)
            {
                // Stops at the first checker whose StartIfNeeded returns true.
                if (checker.StartIfNeeded())
                {
                    break;
                }
            }
        }

        public void ForceTutorialStart(string id)
        {
            // Unknown ids are ignored, and ids that Deserialize removed as finished are no longer
            // found.
            var tutorial = tutorials.FirstOrDefault(t => t.Id == id);
            if (tutorial != null)
            {
                StartTutorial(tutorial);
            }
        }

        public bool IsTutorialComplete<T>() where T : ITutorial, new()
        {
            // A throwaway instance is built only to read its Id.
            return completedTutorials.Contains(new T().Id);
        }

        public bool IsTutorialRunning<T>() where T : ITutorial, new()
        {
            return current is T;
        }

        public override TutorialSaveData Serialize()
        {
            return new TutorialSaveData
            {
                FinishedTutorials = completedTutorials,
                CurrentTutorial = current?.Id
            };
        }

        public override bool Deserialize(TutorialSaveData save, DateTime lastSaveTime)
        {
            completedTutorials.Clear();
            completedTutorials.AddRange(save.FinishedTutorials);

            // Example: registered A, B, C with A finished leaves B and C.
            tutorials = tutorials
                .Where(tutorial => !completedTutorials.Contains(tutorial.Id))
                .ToList();

            if (save.CurrentTutorial != null)
            {
                // Stays null if the saved id is finished or not registered.
                unfinishedTutorial = tutorials.FirstOrDefault(tutorial => tutorial.Id == save.CurrentTutorial);
            }

            return true;
        }

        public void RegisterTutorial(ITutorial sequence)
        {
            tutorials.Add(sequence);
        }

        private void StartTutorial(ITutorial tutorial)
        {
            var checker = tutorial.ConditionChecker;
            // A finished checker is dropped so it can't trigger again, even when the tutorial is
            // then skipped below.
            if (checker.IsFinished())
            {
                checker.Unsubscribe();
                checkers.Remove(checker);
            }
            
            // With tutorials unavailable the id is recorded as completed and current stays
            // unchanged.
            if (!FeatureSet.GetFeature<TutorialsFeature>().IsAvailable)
            {
                completedTutorials.Add(tutorial.Id);
                ScheduleSave(SaveType.Small);
                return;
            }

            var runner = runners.FirstOrDefault(tutorialRunner => tutorialRunner.CanRun(tutorial));
            if (runner == null)
                throw new Exception("Can not find runner for tutorial " + tutorial.Id);

            current = tutorial;
            
            Debug.Log($"Current tutorial is {current}, saving");
            // Blocking save persists the running id so Deserialize can resume it after a restart.
            ScheduleSave(SaveType.Blocking);

            // Saving stays blocked until CompleteTutorial dispatches the matching Unblock.
            if (tutorial.BlocksSave)
            {
                ChangeSaveBehaviour.Dispatch(SaveBehaviour.Block, SaveBlockingContext.OfflineBonus);
            }

            runner.Run(tutorial);
            tutorial.OnComplete(CompleteTutorial);
        }

        private void CompleteTutorial(ITutorial tutorial)
        {
            current = null;
            
            if (tutorial.BlocksSave)
            {
                ChangeSaveBehaviour.Dispatch(SaveBehaviour.Unblock, SaveBlockingContext.OfflineBonus);
            }

            completedTutorials.Add(tutorial.Id);
            ScheduleSave(SaveType.Small);
        }

        public void RegisterRunner(ITutorialRunner runner)
        {
            runners.Add(runner);
        }
    }
}
