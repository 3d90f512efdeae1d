/*
 * Remote configuration for interstitials under the "Interstitial" key. It holds hourly caps and
 * show rates keyed by placement name, plus the task entries that produce ad requests.
 */
using System.Collections.Generic;
using GalraLio.Data.RemoteConfiguration;

namespace Fenradex.Advertising.Interstitials.Configs
{
	public sealed class InterstitialConfig
	{
		[ConfigJsonProperty(Key = "Interstitial")]
		public GeneralInterstitialConfig General { get; set; }
	}
	
	public sealed class InterstitialItemConfig
	{
		public int AdvertisementPerHour { get; set; }

		public int AdvertisementShowRate { get; set; }
	}

	
	public sealed class GeneralInterstitialConfig
	{
		public Dictionary<string, InterstitialItemConfig> PlacementsForConfigs { get; set; }

		public InterstitialTaskData[] Tasks { get; set; }
	}
}
