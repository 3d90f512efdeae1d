/*
 * Supplies the current UTC time to the interstitial logic through an injectable interface.
 */
using System;

namespace Fenradex.Advertising.Interstitials
{
	internal interface ITimeProvider
	{
		DateTime CurrentTime { get; }
	}

	internal class TimeProvider : ITimeProvider
	{
		public DateTime CurrentTime => DateTime.UtcNow;
	}
}
