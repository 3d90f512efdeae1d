/*
 * A view component holding the list of mine cell views.
 */
using System.Collections.Generic;
using GalraLio.PowerMiners.Game.Miners.Views;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Towns.Views
{
    public class MineParentView : strange.extensions.mediation.impl.View
    {
        private List<MineCellView> cells;
    }
}
