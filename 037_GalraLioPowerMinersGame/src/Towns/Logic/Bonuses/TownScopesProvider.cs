/*
 * Maps towns and mines to parameter scopes, caching one TownScope per town, and announces scope
 * changes. After injection, Prepare subscribes to TownLoaded, so each loaded town dispatches
 * ScopeChanged with that town's scope. A mine is resolved to the town with the same index before
 * the cache lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Towns.Logic.Bonuses
{
    public class TownScopesProvider : IParametersScopeProvider
    {
        [Inject] public ITownsManager TownsManager { get; set; }
        [Inject] public ParametersScopeChanged ScopeChanged { get; set; }
        [Inject] public TownLoaded TownLoaded { get; set; }
        public GameParametersScope CurrentScope => GetScopeFor(TownsManager.GetCurrentTown());
        
        /// <summary>
        /// Cache of scopes created so far, filled on demand by GetScopeFor.
        /// </summary>
        private readonly List<TownScope> scopes = new List<TownScope>();

        [PostConstruct]
        public void Prepare()
        {
            TownLoaded.AddListener(OnTownLoaded);
        }

        private void OnTownLoaded(Town town) => ScopeChanged.Dispatch(GetScopeFor(town));

        public GameParametersScope GetScopeFor<T>(T scopeObject)
        {
            Town town = scopeObject as Town;
            if (town == null)
            {
                Mine mine = scopeObject as Mine;
                if (mine == null)
                    throw new Exception("Only towns and mines as scopes (+global scope) are supported");

                town = TownsManager.GetTownByIndex(mine.Index);
            }
            // Town does not override equality, so towns are matched by reference.
            TownScope scope = scopes.FirstOrDefault(townScope => townScope.Town == town);

            if (scope == null)
            {
                // The fetcher runs CurrentScope at call time, so a scope follows later town
                // switches instead of keeping the town that was current when it was created.
                scope = new TownScope(town, () => CurrentScope);
                scopes.Add(scope);
            }

            return scope;
        }
    }
    
    public class TownScope : GameParametersScope
    {
        public Town Town { get; private set; }

        public TownScope(Town town, Func<GameParametersScope> currentScopeFetcher) : base(currentScopeFetcher) => 
            Town = town;
    }
}
