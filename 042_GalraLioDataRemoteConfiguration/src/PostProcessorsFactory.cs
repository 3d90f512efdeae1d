using System;
using System.Collections.Generic;
using GalraLio.Shared.Utils.Amounts;

namespace GalraLio.Data.RemoteConfiguration
{
    /// <summary>
    /// What runs on a config object after its properties are filled: IPostProcessable.PostProcess.
    /// </summary>
    public class PostProcessorsFactory
    {
        public IEnumerable<Action> Create(object configurable)
        {
            if (configurable is IPostProcessable postProcessable)
            {
                yield return postProcessable.PostProcess;
            }
        }
    }
}
