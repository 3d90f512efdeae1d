/*
 * Runs the game end to end under xUnit through a GameSession and checks three player-facing flows:
 * a language switch that reloads the game, the exit, rate-us, support and terms actions along with
 * quitting, and a save-conversion compensation that must pay out only once. Each test drives the
 * game through the Player and GameHost helpers. It then steps the engine with session.RunUntil
 * until a condition holds or its limit is reached, and reads results from objects fetched with
 * session.Get. The compensation test relies on order: a first session writes Save.json, the test
 * edits that file, and a second session started on the same data directory loads it.
 */
using System;
using System.IO;
using System.Linq;
using Fenradex.Localization.Views;
using Fenradex.Rewards.Compensation;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.View.UI.Utils;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.RateUs;
using GalraLio.Shared.Localization;
using GalraLio.Shared.Saves.Data;
using GalraLio.Shared.Utils.Amounts;
using Host;
using LanvoVel.Shared.Ui;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class AppTests
    {
        [Fact]
        public void Localisation_LanguageSwitchReloadsTheGame()
        {
            // The finally block puts English back even when an assertion fails, because this
            // test's first assertion expects English to be current and any other test may rely on
            // the same.
            try
            {
                using (var session = new GameSession())
                {
                    Assert.Equal(SystemLanguage.English, L10n.Current);
                    // The player opens the settings, whose language panel switches the language.
                    Assert.True(Player.Press<SettingsButton>());
                    var panel = Object.FindObjectOfType<LocalizationSwitchPanel>();
                    var reloading = false;
                    var started = false;
                    // Both once-listeners are added before the switch, so a signal sent while
                    // SwitchToLanguage runs is not missed.
                    session.Get<GameIsReloading>().AddOnce(() => reloading = true);
                    session.Get<GameStarted>().AddOnce(() => started = true);

                    // The panel takes an index into L10n.Languages, not a language, so Russian's
                    // position in that list is passed.
                    panel.SwitchToLanguage(L10n.Languages.IndexOf(SystemLanguage.Russian));

                    Assert.Equal(SystemLanguage.Russian, L10n.Current);
                    // The localized tip is checked right after the call, before the reload has
                    // finished, so the new string table must already be active at this point.
                    Assert.Contains("шахт", L10n.Localize("loadingTip1"));
                    // A reload takes far more steps than opening a window, hence the limit of 3000
                    // here.
                    Assert.True(session.RunUntil(() => started, 3000), "the game did not start again");
                    Assert.True(reloading);
                    // The mines manager is resolved after the reload, so the count comes from the
                    // reloaded game.
                    Assert.Equal(3, session.Get<GalraLio.PowerMiners.Game.Miners.IMinesManager>().GetAllMines().Count);
                    // The unloaded Game scene's objects went with it: the reloaded scene's are the only ones.
                    Assert.Single(UnityEngine.Object.FindObjectsOfType<GalraLio.PowerMiners.Game.Miners.Views.PauseChecker>());
                    Assert.Single(UnityEngine.Object.FindObjectsOfType<GalraLio.PowerMiners.Game.Miners.Views.MineFieldView>());
                }
            }
            finally
            {
                L10n.Prepare(SystemLanguage.English);
            }
        }

        [Fact]
        public void RateUsSupportAndQuit_OpenTheirPagesAndEndTheApp()
        {
            // Past the first tutorial: the back key does nothing while a tutorial runs.
            using (var session = new GameSession(GameSession.PastInitialTutorial()))
            {
                // The UiBuilder is fetched once and queried throughout the test.
                var ui = session.Get<UiBuilder>();

                // The back key opens the exit window, and closes it.
                EngineLoop.PressKey(KeyCode.Escape);
                Assert.True(session.RunUntil(() => ui.IsWindowOpened<ExitWindow>(), 5), "the back key opened no exit window");
                EngineLoop.PressKey(KeyCode.Escape);
                Assert.True(session.RunUntil(() => !ui.IsWindowOpened<ExitWindow>(), 60), "the back key did not close the exit window");

                // Rate us: the prompt opens once the player merges a level 12 miner in mine 1 (after the unlock window);
                // its review request opens the game's store page.
                Player.MergeUpTo(session, 12);
                Player.CloseAll(session);
                Assert.True(session.RunUntil(() => ui.IsWindowOpened<RateUsWindow>(), 60), "the rate-us window did not open");
                Assert.True(GameHost.Click("RateUsWindow.RateUs"));
                // Contains with a predicate passes if any recorded URL matches, so URLs opened
                // earlier in the session do not affect it.
                Assert.Contains(Application.OpenedUrls, url => url.StartsWith("http://play.google.com/store/apps/details?id="));
                Assert.False(ui.IsWindowOpened<RateUsWindow>());

                // Support and terms, from the settings window: a mail to the support address, and the terms page.
                Assert.True(Player.Press<SettingsButton>());
                Assert.True(GameHost.Click("SettingsWindow.ContactSupport"));
                Assert.Contains(Application.OpenedUrls, url => url.StartsWith("mailto:support@localhost?subject="));
                Assert.True(GameHost.Click("SettingsWindow.ShowTermsOfUse"));
                // Last() requires the terms page to be the most recently opened URL, not just one
                // of them.
                Assert.Equal("http://localhost/terms", Application.OpenedUrls.Last());
                Player.CloseAll(session);

                // Quit: the exit window's Exit ends the application.
                ui.CreateWindow<ExitWindow>();
                // Checking false first shows that the true after the click comes from the Exit
                // button.
                Assert.False(EngineLoop.QuitRequested);
                Assert.True(GameHost.Click("ExitWindow.Exit"));
                Assert.True(EngineLoop.QuitRequested);
            }
        }

        [Fact]
        public void SaveConversionCompensation_GivenOnceWhenTheWindowCloses()
        {
            // dataDir is kept past the first session so the second session can be started on the
            // same files.
            string dataDir;
            using (var session = new GameSession())
            {
                dataDir = session.DataDir;
                // The first session must have written Save.json before it is disposed, because the
                // file is read right afterwards.
                Assert.True(session.WaitForSave(DateTime.MinValue));
            }

            var save = SaveSerializer.Deserialize(File.ReadAllBytes(Path.Combine(dataDir, "Save.json")));
            save.Set(new SaveConversionCompensationData { Message = "compensation", Gems = 50 });
            File.WriteAllBytes(Path.Combine(dataDir, "Save.json"), SaveSerializer.Serialize(save));

            using (var session = new GameSession(dataDir))
            {
                var ui = session.Get<UiBuilder>();
                var window = ui.CurrentWindows.OfType<SaveConversionCompensationWindow>().SingleOrDefault();
                Assert.NotNull(window);
                var wallet = session.Get<IWallet>();
                // The balance is read just before closing, so a starting balance of 100 gems must
                // become 150.
                Amount gems = wallet.GetAmountOf(CurrencyType.Gems);
                window.Close();
                // The result of RunUntil is not asserted; if the window never closes, the balance
                // check below fails instead.
                session.RunUntil(() => !ui.IsWindowOpened<SaveConversionCompensationWindow>(), 60);
                Assert.Equal(gems + 50, wallet.GetAmountOf(CurrencyType.Gems));

                // The next save no longer holds the compensation.
                session.SaveNow();
                var written = SaveSerializer.Deserialize(File.ReadAllBytes(session.SavePath));
                // With ?. the assertion passes both when the entry is gone and when it remains
                // with a null Message.
                Assert.Null(written.Get<SaveConversionCompensationData>()?.Message);

                // A reload in the session (a language switch, a Facebook link) does not pay it again.
                var started = false;
                session.Get<GameStarted>().AddOnce(() => started = true);
                session.Get<ReloadGameCompletely>().Dispatch();
                Assert.True(session.RunUntil(() => started, 3000), "the game did not start again");
                // This gives a wrongly reopened window up to 60 steps to appear; the result is
                // ignored, and the assertion on the next line is the real check.
                session.RunUntil(() => ui.IsWindowOpened<SaveConversionCompensationWindow>(), 60);
                Assert.False(ui.IsWindowOpened<SaveConversionCompensationWindow>());
                // IWallet is resolved again rather than reusing the wallet from before, so the
                // balance is read from whatever instance is bound after the reload.
                Assert.Equal(gems + 50, session.Get<IWallet>().GetAmountOf(CurrencyType.Gems));
            }
        }
    }
}
