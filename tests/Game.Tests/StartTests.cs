/*
 * Checks a first start and a restart. A new session must hold three mines with the first one
 * current and 10 gems, and must write its initial save. The test then sets the gems account in
 * that save to 77 and starts a second session on the same data directory. That session must report
 * 77 gems and still three mines.
 */
using System;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void NewPlayerGetsTheInitialSaveAndReturningPlayerGetsItBack()
        {
            string dataDir;
            using (var session = new GameSession())
            {
                dataDir = session.DataDir;
                var mines = session.Get<IMinesManager>();
                Assert.Equal(3, mines.GetAllMines().Count);
                Assert.Same(mines.GetAllMines()[0], mines.GetCurrentMine());
                Assert.Equal(10, (double) session.Get<IWallet>().GetAmountOf(CurrencyType.Gems));
                // DateTime.MinValue accepts any save written during this session.
                Assert.True(session.WaitForSave(DateTime.MinValue), "the initial save was not written");
            }

            // The returning player's save holds 77 gems: the next start must load and apply it.
            GameSession.EditSave(dataDir, save =>
            {
                Assert.NotNull(save["components"]["Mines"]);
                // Only the account whose currency is "Gems" is changed; the other accounts keep
                // their values.
                foreach (var account in save["components"]["Wallet"]["accounts"])
                    if ((string) account["currency"] == "Gems") account["amount"] = 77;
            });

            using (var session = new GameSession(dataDir))
            {
                Assert.Equal(77, (double) session.Get<IWallet>().GetAmountOf(CurrencyType.Gems));
                Assert.Equal(3, session.Get<IMinesManager>().GetAllMines().Count);
            }
        }
    }
}
