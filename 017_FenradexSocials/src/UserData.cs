/*
 * Holds a network user's id, display name and optional picture; name defaults to empty when it is
 * not given, and ToString prints only id and name.
 */
using UnityEngine;

namespace Fenradex.Socials {
	public class UserData {
		public string userId;
		public string name;
		public Texture2D picture;

		public UserData(string userID) {
			userId = userID;
			name = string.Empty;
		}
		
		public UserData(string userID, string name) {
			userId = userID;
			this.name = name;
		}

		public UserData(string userID, string name, string email, Texture2D picture) {
			userId = userID;
			this.name = name;
			this.picture = picture;
		}

		public override string ToString() {
			return $"UserID: {userId}, Name: '{name}'";
		}
	}
}
