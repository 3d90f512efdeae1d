using GalraLio.PowerMiners.Game.Saves.Data;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;

namespace GalraLio.MyGym.Logic.Core.Saves
{
    /// <summary>
    /// A save has been collected from every saveable and is ready to be written (WriteSaveCommand).
    /// </summary>
    [Implements]
    public class SaveReady : Signal<SaveModel, SaveType>
    {
    }
}
