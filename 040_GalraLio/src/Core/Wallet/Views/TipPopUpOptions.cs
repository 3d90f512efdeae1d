/*
 * Options for the tip pop-up: text to show and an optional position.
 */
using LanvoVel.Shared.Ui;
using UnityEngine;

namespace GalraLio.Core.Wallet.Views
{
    public sealed class TipPopUpOptions : IWindowOptions
    {
        public string Message { get; set; }
        public Vector3? Position { get; set; }
    }
}
