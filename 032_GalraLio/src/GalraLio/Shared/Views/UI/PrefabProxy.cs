/*
 * A bindable component that creates its assigned prefab as a child when IsVisible becomes true and
 * destroys that instance when it becomes false.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.Shared.Views.Ui
{
	[Binding]
	public class PrefabProxy : MonoBehaviour
	{
		private bool isVisible;
		private GameObject go;
		[SerializeField, EditorAssigned] private GameObject prefab;

		[Binding]
		public bool IsVisible
		{
			get => isVisible;

			set
			{
				isVisible = value;

				if (isVisible)
				{
					// Setting true again while an instance exists creates no second copy.
					if (go == null)
					{
						go = Instantiate(prefab, transform);
					}
				}
				else if (go != null)
				{
					Destroy(go);
					go = null;
				}
			}
		}
	}
}
