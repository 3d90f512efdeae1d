/*
 * Implements IResetable by moving the popup back to local position zero, so on reuse it starts at
 * its parent's origin.
 */
using GalraLio.Shared.Pooling;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Components
{
    public class ResourceIncomePopUp : MonoBehaviour, IResetable
    {
        public void Reset()
        {
            transform.localPosition = Vector3.zero;
        }
    }
}
