/*
 * Empty marker; DragController ignores touch starts and over-UI events on UI carrying it.
 */
using UnityEngine;

namespace GalraLio.Shared.Drags
{
	public class DragBlocker : MonoBehaviour
	{
	}
}
