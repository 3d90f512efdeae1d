/*
 * Supplies Android values to Platform: fixed analytics key and secret strings, and a Google Play
 * store link.
 */
using GalraLio.Core.PlatformSpecific;
using UnityEngine;

namespace GalraLio.MyGym.Core.PlatformSpecific
{
	public class AndroidPlatform : Platform
	{
		public override string GameAnalyticsGameKey
		{
			get
			{
				return "Cg==Cg==Cg==Cg==Cg==[[[";
			}
		}

		public override string GameAnalyticsGameSecret
		{
			get
			{
				return "Cg==Cg==";
			}
		}

		protected override string StoreUrl
		{
			get
			{
				// The app identifier is URL-escaped before it is appended as the id query value.
				return "http://play.google.com/store/apps/details?id=" + WWW.EscapeURL(Application.identifier);
			}
		}
	}
}
