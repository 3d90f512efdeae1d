/*
 * Holds a player's experience total and asks Leveling for the level it maps to. AddExp rejects
 * amounts that are not positive or would overflow, then clamps the gain so one call raises the
 * level by at most one before adding it. Invalidate runs the same add path with zero.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace LanvoVel.Shared.Player.Wallet
{
    [Implements]
    public class Experience
    {
        [Inject]
        public Leveling Leveling { get; set; }
        [Inject]
        public Defaults Defaults { get; set; }
        public int Value { get; private set; }

        [PostConstruct]
        public void Init()
        {
        }

        public int Level => Leveling.GetLevelForExp(Value);


        public void Invalidate()
        {
            AddExpInternal(0);
        }

        public void AddExp(int amount)
        {
            if (int.MaxValue - amount < Value)
                return;

            if (amount <= 0)
                return;

            amount = Mathf.Min(amount, GetMaxAllowedExpDelta());
            AddExpInternal(amount);
        }

        private void AddExpInternal(int amount)
        {
            int oldValue = Value;
            Value += amount;

            Leveling.IsLevelUp(oldValue, Value);
        }

        private int GetMaxAllowedExpDelta()
        {
            // With thresholds 0, 100, 250, 450 and Value 120: level 1, index 3, cap 450 - 120 - 1
            // = 329, so the total stops at 449, which is level 2.
            int index = Leveling.GetLevelForExp(Value) + 2;
            // Near the top of the table, the only cap is the room left below int.MaxValue.
            if (index >= Leveling.Data.Count)
                return int.MaxValue - Value;
            return Leveling.Data[index].ExpNeeded - Value - 1;
        }
    }
}
