/*
 * Data holder for the current session: its ticket, an id, and flags for initialisation and first
 * login.
 */
using Fenradex.Shared;
using LanvoVel.Shared.Strange;

namespace LanvoVel.Player.Saves
{
    [Implements]
    public class SessionData 
    {
        public string SessionTicket { get; set; }
        public string Id { get; set; }
        public bool IsInit { get; set; }
        public bool FirstLogin { get; set; }
    }
}
