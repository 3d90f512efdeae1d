/*
 * Stateless class whose PostConstruct hook does nothing.
 */
using JetBrains.Annotations;

namespace LanvoVel.Shared.Player.Wallet {
    [Implements]
    public class Defaults {
        [PostConstruct]
        public void Init()
        {
        }
    }
}
