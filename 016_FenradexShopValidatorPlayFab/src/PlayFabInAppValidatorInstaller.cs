/*
 * Registers the PlayFab validator as the container's single IInAppValidator once binding runs,
 * under this add-on name and without a logic initializer.
 */
using GalraLio.Core.Shop.Store;
using GalraLio.Modules;
using UnityEngine;
using GalraLio.Shared.Core;

namespace Fenradex.Shop.Validator.PlayFab
{
    public sealed class PlayFabInAppValidatorInstaller : AddonInstaller
    {
        
        public override ILogicComponentInitializer LogicInitializer => null;

        public override string Name => "Fenradex.Shop.Validator.PlayFab";
        
        protected override void ExecuteAfterBind()
        {
            InjectionBinder.Bind<IInAppValidator>().To<PlayFabInAppValidator>().ToSingleton();
        }
    }
}
