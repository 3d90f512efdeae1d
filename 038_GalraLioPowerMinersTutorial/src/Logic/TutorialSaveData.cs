/*
 * Save record of tutorial state: the running tutorial's id, null when none, and the ids of
 * finished tutorials.
 */
using System.Collections.Generic;
using GalraLio.Shared.Saves.Data;
using GalraLio.Shared.Saves.Data.Components;

namespace GalraLio.PowerMiners.Tutorial.Logic
{
    [SaveComponent("Tutorial")]
    public class TutorialSaveData : IComponentSave
    {
        public string CurrentTutorial { get; set; }
        public List<string> FinishedTutorials { get; set; } = new List<string>();
    }
}
