/*
 * Contracts for the tutorial system: a tutor registers tutorials and runners, starts them and
 * reports their state by type, while each tutorial's condition checker signals readiness and
 * runners choose which tutorials they handle.
 */
using System;

namespace GalraLio.PowerMiners.Tutorial.Logic
{
    public interface ITutor
    {
        void RegisterTutorial(ITutorial sequence);
        void RegisterRunner(ITutorialRunner runner);
        void StartNeededTutorials();
        void ForceTutorialStart(string id);
        /// <summary>
        /// The new() constraint lets implementations create an instance of T, for example to read
        /// its Id, so T needs a public parameterless constructor.
        /// </summary>
        bool IsTutorialComplete<T>() where T : ITutorial, new();
        bool IsTutorialRunning<T>() where T : ITutorial, new();
    }
    
    public interface ITutorial
    {
        string Id { get; }
        bool IsReady{ get; }
        bool BlocksSave { get; }
        ITutorialConditionChecker ConditionChecker { get; }
        void OnComplete(Action<ITutorial> action);
        void Perform();
        void Prepare();
        void OnTutorialRestarted();
    }
    
    public interface ITutorialConditionChecker
    {
        bool StartIfNeeded();
        void OnBecomeReady(Action<ITutorial> action);
        void Subscribe();
        void Unsubscribe();
        bool IsFinished();
    }

    public interface ITutorialRunner
    {
        bool CanRun(ITutorial tutorial);
        void Run(ITutorial tutorial);
    }

}
