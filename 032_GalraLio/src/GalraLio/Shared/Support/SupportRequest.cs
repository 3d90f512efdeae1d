/*
 * Data for a request to contact support, plus the Strange signal that carries one.
 */
using strange.extensions.signal.impl;

namespace GalraLio.Shared.Support
{
	public class SupportRequest
	{
		/// <summary>
		/// Each read builds a fresh instance, so a caller can edit the one it gets without
		/// affecting later reads.
		/// </summary>
		public static SupportRequest SaveLoadingFailed
		{
			get
			{
				return new SupportRequest
				{
					IncludeProfileId = true,
					Topic = "Save parsing error",
					Message = "My game stopped at loading stage, please help me as soon as possible"
				};
			}
		}

		/// <summary>
		/// Both include flags default to true when an instance is created directly.
		/// </summary>
		public bool IncludeProfileId { get; set; } = true;

		public bool IncludeApplicationVersion { get; set; } = true;
		public string Topic { get; set; }
		public string Message { get; set; }
	}

	public class ContactSupportRequest : Signal<SupportRequest>
	{
	}
}
