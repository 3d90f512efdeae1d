using System;
using JetBrains.Annotations;
using strange.extensions.signal.impl;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.Shared.Utils.Amounts;
using UnityEngine;

namespace GalraLio.MyGym.Logic.Rewards {
    /// <summary>
    /// Базовый класс награды
    /// В зависимости от <see cref="Type"/> даёт необходимый ресурс игроку
    /// Содержит <see cref="Icon"/> для отображения в интерфейсе 
    /// </summary>
    public abstract class Reward {
        public Amount Amount { get; }

        public virtual string RewardPrefix => "+";

        [Inject]
        public SaveRequested SaveRequested {
            get; set;
        }

        protected abstract void GiveInternal();

        public abstract RewardType Type { get; }

        public abstract Sprite Icon { get; }

        public abstract int Particles { get; }

        protected Reward(Amount amount) {
            this.Amount = amount;
        }

        /// <summary>
        /// Every grant dispatches a commit save, so SaveRequested must be injected before Give is
        /// called.
        /// </summary>
        internal void Give() {
            GiveInternal();
            SaveRequested.Dispatch(SaveType.Commit);
        }
    }
}
