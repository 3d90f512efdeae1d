/*
 * An icon asset type plus a static registry that loads icon assets from Resources by type name and
 * returns them by type.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GalraLio.Shared.Views.Ui
{
	[CreateAssetMenu(menuName = "PowerMiners/Icons/Default", fileName = "DefaultIcons")]
	public class DefaultIcons : ScriptableObject
	{
		public Sprite NullIcon;
		public Sprite StarIcon;
	}

	public static class Icons
	{
		private static readonly List<ScriptableObject> iconsObjects = new List<ScriptableObject>();

		public static void Register<T>() where T : ScriptableObject
		{
			// Resources.Load returns null when nothing exists at the path. The null is still
			// stored, but OfType skips it, so Get then returns null.
			iconsObjects.Add(Resources.Load<T>("UI/Icons/" + typeof(T).Name));
		}

		public static T Get<T>() where T : ScriptableObject
		{
			// If a type is registered twice, the first loaded instance is returned.
			return iconsObjects.OfType<T>().FirstOrDefault();
		}
		/// <summary>
		/// Null when DefaultIcons was never registered or failed to load.
		/// </summary>
		public static Sprite NullImage => Get<DefaultIcons>()?.NullIcon;
	}
}
