/*
 * Tutorial step that passes the injected MinerRestrictions to a delegate given at construction, so
 * each step can apply its own restriction change when it executes.
 */
using System;
using System.Threading.Tasks;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable;

namespace GalraLio.PowerMiners.Game.Miners.Tutorial.Actions
{
    public class ChangeMinersRestrictionTutorialAction : ScriptableTutorialAction
    {
        private readonly Action<MinerRestrictions> action;

        [Inject]
        public MinerRestrictions MinerRestrictions { get; set; }

        public ChangeMinersRestrictionTutorialAction(Action<MinerRestrictions> action)
        {
            this.action = action;
        }
            
        protected override async Task ExecuteInternal()
        {
            action.Invoke(MinerRestrictions);
        }
    }
}
