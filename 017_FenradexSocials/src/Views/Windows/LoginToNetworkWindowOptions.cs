/*
 * Passes the login window its network and the task source that receives the player's answer.
 */
using System.Threading.Tasks;
using LanvoVel.Shared.Ui;

namespace Fenradex.Socials.Views.Windows {
	public class LoginToNetworkWindowOptions : IWindowOptions {
		public TaskCompletionSource<bool> LoginResult { get; set; }
		public SocialNetwork Network { get; set; }
	}
}
