/*
 * Optional position for reward effects: Activated says whether a position was chosen. Each static
 * member builds a new instance at every read and captures the mouse or camera state at that
 * moment. The coordinate space differs by member: screen pixels for the mouse-screen and
 * AtPosition cases, world space for the mouse-world case.
 */
using UnityEngine;

namespace GalraLio.MyGym.Logic.Rewards
{
    public class OptionalPosition
    {
        public static OptionalPosition Empty
        {
            get
            {
                return new OptionalPosition();
            }
        }

        public static OptionalPosition MouseScreenPosition
        {
            get
            {
                return new OptionalPosition
                {
                    Activated = true,
                    Position = Input.mousePosition
                };
            }
        }

        /// <summary>
        /// Casts a ray from the main camera through the mouse onto a horizontal plane at height
        /// 0.5.
        /// </summary>
        public static OptionalPosition MouseWorldPosition
        {
            get
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                Plane plane = new Plane(Vector3.up, Vector3.up * 0.5F);

                float rayDistance;

                Vector3 worldPosition = Vector3.zero;
                // If the ray misses the plane, the position stays at the origin but is still
                // marked active.
                if (plane.Raycast(ray, out rayDistance))
                {
                    worldPosition = ray.GetPoint(rayDistance);
                }

                return new OptionalPosition
                {
                    Activated = true,
                    Position = worldPosition
                };
            }
        }

        /// <summary>
        /// Takes a world point and stores its screen coordinates, so it matches MouseScreenPosition
        /// rather than MouseWorldPosition.
        /// </summary>
        public static OptionalPosition AtPosition(Vector3 position)
        {
            return new OptionalPosition
            {
                Activated = true,
                Position = Camera.main.WorldToScreenPoint(position)
            };
        }


        public bool Activated { get; set; }
        public Vector3 Position { get; set; }

        /// <summary>
        /// The private constructor leaves the static members as the only way to create an instance.
        /// </summary>
        private OptionalPosition()
        {
        }
    }
}
