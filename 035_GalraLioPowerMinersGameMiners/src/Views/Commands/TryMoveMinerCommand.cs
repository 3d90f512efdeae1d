/*
 * Handles the end of a miner drag: it hit-tests the point under the pointer and either lets a drag
 * goal take the miner or sends the miner back.
 */
using GalraLio.PowerMiners.Views.Game;
using GalraLio.Shared.Utils;
using UnityEngine;
using strange.extensions.command.impl;

namespace GalraLio.PowerMiners.Game.Miners.Views.Commands
{
    public class TryMoveMinerCommand : Command
    {
        [Inject]
        public Miner Miner { get; set; }
        [Inject]
        public ResetMinersMovement ResetMinersMovement { get; set; }

        public override void Execute()
        {
            // A zero direction makes the raycast a point test at the pointer's world position.
            var raycastHit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

            if (raycastHit.collider != null)
            {
                var goal = raycastHit.collider.gameObject.GetComponentInParent<IMinerDragGoal>();

                if (goal != null)
                {
                    // A goal that refuses the miner sends it back too; hitting any goal ends the
                    // method here.
                    if (!goal.InteractWith(Miner))
                    {
                        ResetMinersMovement.Dispatch(Miner);
                    }

                    return;
                }
            }

            ResetMinersMovement.Dispatch(Miner);
        }
    }
}
