/*
 * StrangeIoC signals, each carrying the Window involved, for its opening, opened, closing and
 * closed stages.
 */
using strange.extensions.signal.impl;
using LanvoVel.Shared.Strange;
using UnityEngine;

namespace LanvoVel.Shared.Ui
{
    [Implements]
    public class WindowOpening: Signal<Window> {}


    [Implements]
    public class WindowOpened: Signal<Window> {}
    
    
    [Implements]
    public class WindowClosing : Signal<Window> {}
    
    
    [Implements]
    public class WindowClosed : Signal<Window> {}
}
