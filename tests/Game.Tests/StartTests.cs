using System;
using System.IO;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Utils;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void NewPlayerGetsTheInitialSaveAndReturningPlayerGetsItBack()
        {
            string dataDir;
            Amount coinsLeft;
            using (var session = new GameSession())
            {
                dataDir = session.DataDir;
                var mines = session.Get<IMinesManager>();
                Assert.Equal(3, mines.GetAllMines().Count);
                Assert.Same(mines.GetAllMines()[0], mines.GetCurrentMine());

                var wallet = session.Get<IWallet>();
                Assert.True(wallet.GetAmountOf(CurrencyType.IdleCoins) > 0);
                var spentAt = DateTime.UtcNow;
                wallet.Spend(1.Of<IdleCoins>(), "test");
                coinsLeft = wallet.GetAmountOf(CurrencyType.IdleCoins);
                Assert.True(session.RunUntil(() => File.Exists(session.SavePath) && File.GetLastWriteTimeUtc(session.SavePath) >= spentAt));
            }

            using (var session = new GameSession(dataDir, freshServer: false))
            {
                Assert.Equal(coinsLeft, session.Get<IWallet>().GetAmountOf(CurrencyType.IdleCoins));
                Assert.Equal(3, session.Get<IMinesManager>().GetAllMines().Count);
            }
        }
    }
}
