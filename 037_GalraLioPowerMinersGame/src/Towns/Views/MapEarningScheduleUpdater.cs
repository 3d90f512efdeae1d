/*
 * Once injection has finished, starts a coroutine that dispatches the parameterless
 * MapEarningScheduleUpdate signal at once and then every two seconds while the application is
 * playing, giving listeners a fixed refresh tick.
 */
using System.Collections;
using LanvoVel.Shared.Strange;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Towns.Views
{
    internal sealed class MapEarningScheduleUpdater
    {
        private const float UpdateTime = 2;
        
        [Inject] public ICoroutineProvider CoroutineProvider { private get; set; }
        [Inject] public MapEarningScheduleUpdate MapEarningScheduleUpdate { private get; set; }

        [PostConstruct]
        public void PostConstructor()
        {
            CoroutineProvider.StartCoroutine(Update());
        }

        private IEnumerator Update()
        {
            // One WaitForSeconds instance is reused for every wait of the loop.
            var delay = new WaitForSeconds(UpdateTime);
            
            while (Application.isPlaying)
            {
                MapEarningScheduleUpdate.Dispatch();

                yield return delay;
            }
        }
    }
    
    public sealed class MapEarningScheduleUpdate : strange.extensions.signal.impl.Signal
    {
    }
    
}
