/*
 * Records window openers in last-in, first-out order; entries leave only through Clear, and
 * HasAnyWindows reports whether any remain.
 */
using System.Collections.Generic;
using LanvoVel.Shared.Strange;

namespace LanvoVel.Shared.Ui
{
    [Implements]
    public class WindowStack
    {
        private Stack<IOpener> windows = new Stack<IOpener>();

        public void Push(IOpener opener)
        {
            windows.Push(opener);
        }


        public void Clear()
        {
            windows.Clear();
        }

        public bool HasAnyWindows => windows.Count > 0;
    }
}
