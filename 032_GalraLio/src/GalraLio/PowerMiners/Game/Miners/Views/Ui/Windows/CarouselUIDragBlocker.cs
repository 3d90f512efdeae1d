/*
 * Marker component; CarouselSwipePanel treats drags that hit it as blocked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using strange.extensions.mediation.impl;
using Fenradex.Core;
using GalraLio.Shared.Views.UI;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows {
    public sealed class CarouselUIDragBlocker : MonoBehaviour, IUiDragBlocker {
    }
}
