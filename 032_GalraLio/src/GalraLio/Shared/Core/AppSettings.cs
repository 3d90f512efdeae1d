using LanvoVel.FrameClient.Shared.Utils;
using UnityEngine;

namespace GalraLio.Shared.Core
{
	/// <summary>
	/// Link and config settings asset edited in the inspector.
	/// </summary>
	[CreateAssetMenu]
	public class AppSettingsData : ScriptableObject
	{
		[Header("Links")] 
		public string SupportEmail;
		public string GalraLioSite;
		public string FacebookId;
		public string InstagramId;
		public string PrivacyPolicy;
		public string TermsOfUse;
		public string AndroidSubscriptionManager;
		public string IosSubscriptionManager;

		[Tooltip("Using Remote Configs")]
		public bool UseRemoteConfig;
	}

	/// <summary>
	/// Exposes AppSettingsData through InspectorSettings.
	/// </summary>
	public class AppSettings : InspectorSettings<AppSettingsData>
	{
	}
}
