/*
 * Registers a Facebook analytics platform with the shared analytics registry once bindings are
 * executed; the addon supplies no logic initializer, only the platform registration.
 */
using Fenradex.Analytics;
using strange.extensions.context.api;
using strange.extensions.signal.impl;
using GalraLio.Modules;
using UnityEngine;

namespace GalraLio.PowerMiners.Analytics.FacebookPlatform
{
public class AnalyticsFacebookPlatformInstaller : AddonInstaller
{
	public override ILogicComponentInitializer LogicInitializer
	{
		get { return null; }
	}

	public override string Name
	{
		get { return "PowerMiners.Analytics.FacebookPlatform"; }
	}

	protected override void ExecuteAfterBind()
	{
		// Base binding work runs first, then the registry is resolved from the injection binder.
		base.ExecuteAfterBind();

		IAnalyticsPlatformRegistry platformRegistry = InjectionBinder.GetInstance<IAnalyticsPlatformRegistry>();
		platformRegistry.RegisterPlatform(new FacebookAnalyticsPlatform());
	}
}
}
