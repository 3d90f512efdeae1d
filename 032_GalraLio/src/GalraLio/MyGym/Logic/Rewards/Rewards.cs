/*
 * Defines rewards and how they are presented. Reward subclasses supply type, icon, particle count
 * and GiveInternal; Give applies the reward and then requests a delayed save, so SaveRequested
 * must be injected first. RewardOptions pairs a reward with OptionalPosition settings, and
 * OptionalPosition's private constructor means instances come only from its static factories.
 */
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.Shared.Utils.Amounts;
using UnityEngine;

namespace GalraLio.MyGym.Logic.Rewards
{
	public enum RewardType
	{
		Currency = 0,
		Star = 1
	}
    
	public abstract class Reward
	{
		[Inject]
		public SaveRequested SaveRequested { get; set; }
		public abstract RewardType Type { get; }
		public virtual string RewardPrefix => "+";
		public Amount Amount { get; private set; }
		public abstract Sprite Icon { get; }
		public abstract int Particles { get; }

		protected Reward(Amount amount)
		{
			Amount = amount;
		}

		public void Give()
		{
			GiveInternal();
			SaveRequested.Dispatch(SaveType.Delayed);
		}

		protected abstract void GiveInternal();
	}
    
	public class RewardOptions
	{
		public Reward Reward { get; set; }
		/// <summary>
		/// These defaults read the mouse when the options object is constructed, not when the
		/// reward is later shown.
		/// </summary>
		public OptionalPosition Particles { get; set; } = OptionalPosition.MouseScreenPosition;
		public OptionalPosition Explosion { get; set; } = OptionalPosition.MouseWorldPosition;
		public OptionalPosition PopUp { get; set; } = OptionalPosition.MouseScreenPosition;
		public float PopUpScale { get; set; } = 1;
	}

	public class OptionalPosition
	{
		/// <summary>
		/// Each factory property builds a new instance, so changing one result never affects
		/// another; Empty is deactivated at Vector3.zero.
		/// </summary>
		public static OptionalPosition Empty => new OptionalPosition();

		public static OptionalPosition MouseScreenPosition => new OptionalPosition
		{
			Activated = true,
			Position = Input.mousePosition
		};

		public static OptionalPosition MouseWorldPosition
		{
			get
			{
				Ray mouseWorldRay = Camera.main.ScreenPointToRay(Input.mousePosition);
				// An upward-facing plane at height 0.5; if the mouse ray is parallel to it or
				// meets it behind the camera, Raycast fails and the position stays Vector3.zero.
				var plane = new Plane(Vector3.up, Vector3.up * .5f);
				float rayDist;
				var worldPos = Vector3.zero;
				if (plane.Raycast(mouseWorldRay, out rayDist))
				{
					worldPos = mouseWorldRay.GetPoint(rayDist);
				}

				return new OptionalPosition
				{
					Activated = true,
					Position = worldPos
				};
			}
		}

		/// <summary>
		/// Stores the screen-space projection of the given world position, not the world position
		/// itself.
		/// </summary>
		public static OptionalPosition AtPosition(Vector3 position) => new OptionalPosition
		{
			Activated = true,
			Position = Camera.main.WorldToScreenPoint(position)
		};
        
		private OptionalPosition()
		{
		}
		
		public bool Activated { get; set; }
		public Vector3 Position { get; set; }
	}
}
