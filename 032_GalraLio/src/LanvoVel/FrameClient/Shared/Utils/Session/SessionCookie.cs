/*
 * Holds the current session data in memory. GetSessionData returns null until SetSession has been
 * called.
 */
using UnityEngine;

namespace LanvoVel.FrameClient.Shared.Utils.Session {
	public sealed class SessionCookie : ISessionCookie {
		private SessionDate sessionDate;
		
		public void SetSession(SessionDate date) {
			this.sessionDate = date;
		}

		public SessionDate GetSessionData() {
			return this.sessionDate;
		}
	}
}
