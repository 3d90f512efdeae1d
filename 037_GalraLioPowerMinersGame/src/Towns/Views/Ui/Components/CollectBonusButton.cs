/*
 * A one-shot button showing a bonus amount next to the gold currency icon. Init must be called
 * before Collect, because Collect invokes the stored action. After collecting, the button destroys
 * its own game object, so each instance collects at most once.
 */
using System;
using JetBrains.Annotations;
using GalraLio.Core.Wallet.Views;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Shared.Views.Ui;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Components
{
    public class CollectBonusButton : MonoBehaviour
    {
        [NotNull, SerializeField, EditorAssigned] private Image icon;
        [NotNull, SerializeField, EditorAssigned] private Text amount;
        
        private Action action;

        public void Init(Amount bonus, Action clickAction)
        {
            // The icon is always the gold icon, whatever currency the bonus amount carries.
            icon.sprite = Icons.Get<WalletIcons>().IconByType(CurrencyType.Gold);
            amount.text = bonus.ToString();
            action = clickAction;
        }

        public void Collect()
        {
            // The callback runs before the object is destroyed.
            action.Invoke();
            Destroy(gameObject);
        }
    }
}
