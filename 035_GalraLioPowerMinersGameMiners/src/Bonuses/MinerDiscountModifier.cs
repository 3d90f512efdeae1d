/*
 * Modifier that adds a fixed percent to the miners discount parameter, so several discounts stack
 * additively. For example, 10 applied on top of 5 gives 15.
 */
namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    using Parameters;

    public class MinerDiscountModifier : IGameParameterModifier<MinersDiscount>, IPricesChanger
    {
        private readonly int percent;

        public MinerDiscountModifier(int percent)
        {
            this.percent = percent;
        }

        public void ApplyTo(MinersDiscount parameter) => parameter.UpdateValue(value => value + percent);
    }
}
