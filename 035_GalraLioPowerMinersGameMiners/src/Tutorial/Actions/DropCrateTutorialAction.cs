/*
 * Tutorial step that drops a crate of CrateType, holding a new miner of MinerLevel, into the
 * current mine and tags it with the Tutorial origin.
 */
using System.Threading.Tasks;
using GalraLio.PowerMiners.Game.Miners.Crates;
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable;

namespace GalraLio.PowerMiners.Game.Miners.Tutorial.Actions
{
    public class DropCrateTutorialAction : ScriptableTutorialAction
    {
        [Inject]
        public IMinesManager MinesManager { get; set; }

        /// <summary>
        /// Both properties are read only when the step executes.
        /// </summary>
        public CrateType CrateType { get; set; }

        public int MinerLevel { get; set; }

        protected override async Task ExecuteInternal()
        {
            MinesManager.GetCurrentMine().DropCrate(new Miner(MinerLevel), CrateType, CrateOrigin.Tutorial, false);
        }
    }
}
