/*
 * Shows a new-upgrade popup for a just-unlocked bonus, after a short pause, with the icon chosen
 * by the bonus type.
 */
using strange.extensions.command.impl;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Bonuses.Views.Ui.Windows;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.Shared.Views.Ui;
using LanvoVel.Shared.Ui;

namespace GalraLio.PowerMiners.Game.Towns.Commands
{
    public class BonusUnlockedCommand : Command
    {
        [Inject]
        public Bonus Bonus { get; set; }

        [Inject]
        public UiBuilder UiBuilder { get; set; }

        public override async void Execute()
        {
            // Retained so the command survives the wait. It is released only after the popup has
            // been created.
            this.Retain();
            // Waits 1.5 via AsyncTools before showing the popup.
            await AsyncTools.GetAwaiter(1.5f);
            
            // The popup text is always the literal "Bonus". Only the icon changes, looked up from
            // BonusIcons by the injected bonus's type.
            this.UiBuilder.CreateWindowWithOptions<NewUpgradePopUp>(new NewUpgradePopUpOptions
            {
                Text = "Bonus",
                Icon = Icons.Get<BonusIcons>().IconByType(this.Bonus.Type),
            });
            this.Release();
        }
    }
}
