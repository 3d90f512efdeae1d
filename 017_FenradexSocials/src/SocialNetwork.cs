/*
 * Base class for a social network; subclasses supply the actual login, user data and avatar calls.
 * While Login runs, State is Syncing; it then becomes LoggedOut on failure, or LoggedInAndSynced
 * once user data is read, which also dispatches SocialNetworkLoggedIn. InitializeAsync marks an
 * existing login as synced without dispatching the signal.
 */
using System;
using System.Threading.Tasks;
using GalraLio.PlayFabCustom;
using UnityEngine;

namespace Fenradex.Socials {
	public abstract class SocialNetwork {
		[Inject]
		public SocialNetworkLoggedIn SocialNetworkLoggedIn { get; set; }

		public SocialNetworkState State { get; protected set; }

		public abstract SocialNetworkType Type { get; }

		public abstract bool IsLoggedIn { get; }

		public async Task<bool> InitializeAsync() {
			var initialized = await InitializeInternalAsync();
			
			if (initialized && IsLoggedIn) {
				State = SocialNetworkState.LoggedInAndSynced;
			}

			return initialized;
		}

		protected virtual async Task<bool> InitializeInternalAsync() {
			return true;
		}

		public virtual async Task<bool> ValidateLogin() {
			return true;
		}

		public async Task<SocialNetworkState> Login() {
			Debug.Log($"Trying to login to {Type}");
			// A second Login during a running attempt returns Syncing at once instead of starting
			// another.
			if (State == SocialNetworkState.Syncing) {
				return State;
			}

			State = SocialNetworkState.Syncing;
			if (!await TryLoginAsync()) {
				Debug.LogWarning($"Failed to login to {Type}, aborting");
				State = SocialNetworkState.LoggedOut;
				return State;
			}

			Debug.LogWarning($"Social ({Type}): login successful, fetching user data");
			// A login counts only if user data can be read; null data rolls State back to
			// LoggedOut.
			var userData = await GetUserDataAsync();
			if (userData == null) {
				Debug.LogWarning($"Social: error during fetching user data, aborting");
				State = SocialNetworkState.LoggedOut;
				return State;
			}

			CompleteSyncing();
			return State;
		}

		private void CompleteSyncing() {
			State = SocialNetworkState.LoggedInAndSynced;
			SocialNetworkLoggedIn.Dispatch(this);
		}

		protected abstract Task<bool> TryLoginAsync();

		public abstract Task<UserData> GetUserDataAsync();
		public abstract Task<Texture2D> GetAvatar(string userId);

		/// <summary>
		/// Networks without PlayFab sign-in keep these defaults, which throw synchronously rather
		/// than returning a faulted task.
		/// </summary>
		public virtual Task<PlayFabAsync.PlayFabLoginResult> LoginToPlayFab(bool createAccount) {
			var str = $"Network {Type} does not support PlayFab login";
			throw new Exception(str);
		}
		
		public virtual Task LinkAccountToPlayFab(bool forceRelink) {
			var str = $"Network {Type} does not support PlayFab login";
			throw new Exception(str);
		}
	}
}
