/*
 * Asks the player to confirm deleting a miner and reports the answer through a task that the
 * caller supplies in the options.
 */
using System.Threading.Tasks;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows
{
    [WindowMeta("DeleteMiner")]
    public class DeleteMinerWindow : Window<DeleteMinerWindowOptions>
    {
        private bool confirmDeleting;
        protected override DeleteMinerWindowOptions DefaultOptions => new DeleteMinerWindowOptions();
        public override bool CloseOnBackgroundClick => true;

        protected override void Prepare()
        {
        }

        public void Yes()
        {
            confirmDeleting = true;
            Close();
        }

        protected override void BeforeClosing()
        {
            base.BeforeClosing();
            // Only Yes sets confirmDeleting, so closing any other way, such as a background click,
            // resolves the task with false. The caller must set UsersChoice, because the default
            // options leave it null.
            Options.UsersChoice.SetResult(confirmDeleting);
        }
    }

    public class DeleteMinerWindowOptions : IWindowOptions
    {
        public TaskCompletionSource<bool> UsersChoice { get; set; }
    }
}
