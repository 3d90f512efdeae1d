using strange.extensions.injector.api;
using strange.extensions.signal.impl;

namespace GalraLio.MyGym.Logic.Core.Saves
{
    /// <summary>
    /// Sets or lifts one context's block on saving (see SaveBehaviour).
    /// </summary>
    [Implements]
    public class ChangeSaveBehaviour : Signal<SaveBehaviour, SaveBlockingContext>
    {
    }
}
