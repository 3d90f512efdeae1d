/*
 * Offsets an item along a circular arc of radius RadiusPx, based on its vertical position.
 */
using GalraLio.Shared.Views.UI;
using UnityEngine;

namespace GalraLio.Shared.Views.UI
{
	public class CircularOffsetStrategy : OffsetStrategy
	{
		public float RadiusPx { get; set; }
		public override Vector3 GetOffsetAt(float myY)
		{
			var center = new Vector2(RadiusPx, -myY);
			
			// The ratio y / RadiusPx is used as an angle in radians, clamped to ±π/2. At y = 0 the
			// offset is (0, 0). At y ≥ RadiusPx·π/2, x reaches RadiusPx.
			var yScaled = Mathf.Clamp(myY / RadiusPx, -Mathf.PI/2, Mathf.PI/2);
			
			var dxMax =Mathf.Cos(yScaled) * RadiusPx;
			var dx = - dxMax;

			var dy = Mathf.Sin(yScaled) * RadiusPx;

			// The Vector2 result converts implicitly to a Vector3 with z = 0.
			var offset = center + new Vector2(dx, dy);

			return offset;
		}
	}
}
