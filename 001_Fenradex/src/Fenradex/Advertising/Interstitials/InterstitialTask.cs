/*
 * Base class for interstitial triggers. Subclasses override Subscribe and UnSubscribe to hook into
 * game events and call TryShowAd, whose ShowAd event InterstitialLogic handles. The generic form
 * casts TaskData to its typed data on first use, and the cast yields null for any other type.
 */
using System;

namespace Fenradex.Advertising.Interstitials
{
	public abstract class InterstitialTask
	{
		public string Id            { get; internal set; }
		internal event Action<string> ShowAd;
		internal InterstitialTaskData TaskData { get; set; }

		protected internal virtual void Subscribe()
		{
		}
		protected internal virtual void UnSubscribe()
		{
		}

		protected void TryShowAd(string placement)
		{
			ShowAd?.Invoke(placement);
		}
	}

	public abstract class InterstitialTask<TTaskData> : InterstitialTask where TTaskData : InterstitialTaskData, new()
	{
		private TTaskData data;
		protected TTaskData Data => data ??= TaskData as TTaskData;
	}
}
