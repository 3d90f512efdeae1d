/*
 * Modifier that pushes an override, percents or multiplier onto a parameter of type T, if a filter
 * lets it apply.
 */
namespace GalraLio.PowerMiners.Game.Miners.Parameters
{
	public class GameParameterModifier<T> : IGameParameterModifier<T> where T : ModifiableGameParameter<T>
	{
		public float Multiplier { get; set; }
		public float Percents { get; set; }
		public float? OverrideWith { get; set; }

		protected virtual bool CanBeAppliedTo(T parameter) => true;

		public void ApplyTo(T parameter)
		{
			if (!CanBeAppliedTo(parameter))
				return;

			// An override replaces the value outright and skips percents and multiplier.
			if (OverrideWith.HasValue)
			{
				parameter.OverrideWith(OverrideWith.Value);
				return;
			}

			// Zero fields count as unset and are not passed on.
			if (!Percents.Equals(0f))
			{
				parameter.AddPercents(Percents);
			}

			if (!Multiplier.Equals(0f))
			{
				parameter.AddMultiplier(Multiplier);
			}
		}
	}
}
