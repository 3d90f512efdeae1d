/*
 * Declares the ProfileWindow type, tagged through WindowMeta, and its opener, both relying
 * entirely on their Window and WindowOpener base classes.
 */
using DG.Tweening;
using GalraLio.Shared.Ui.Components;
using LanvoVel.Player;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;
using LanvoVel.Shared.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace PowerMiners.Views.Ui.Windows
{
    [WindowMeta("ProfileWindow")]
    public class ProfileWindow : Window
    {
        
    }


    public class ProfileWindowOpener : WindowOpener<ProfileWindow>
    {
        
    }
}
