/*
 * Tutorial step that overrides how ICellChooser picks a cell. At step start it installs a delegate
 * that picks one MineCell from a list. At step end it restores the default, unless resetOnEnd is
 * false.
 */
using System;
using System.Collections.Generic;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Tutorial.Actions
{
    public class ForceCellForCrateTutorialAction : ScriptableTutorialAction
    {
        private readonly Func<List<MineCell>, MineCell> func;

        /// <summary>
        /// When false, the override stays active after this step until something calls
        /// ResetToDefault.
        /// </summary>
        private bool resetOnEnd;

        [Inject]
        public ICellChooser Chooser { get; set; }

        public ForceCellForCrateTutorialAction(Func<List<MineCell>, MineCell> func, bool resetOnEnd = true)
        {
            this.func = func;
            this.resetOnEnd = resetOnEnd;
        }

        public override void OnStepStart()
        {
            Chooser.ChangeChooserTo(func);
        }

        public override void OnStepEnd()
        {
            if (resetOnEnd)
            {
                Chooser.ResetToDefault();
            }
        }
    }
}
