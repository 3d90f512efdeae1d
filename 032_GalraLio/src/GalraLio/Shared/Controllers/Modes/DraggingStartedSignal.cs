/*
 * Two Strange signals, each carrying the UiDraggable whose drag has just started or ended.
 */
using GalraLio.Shared.Views.UI;

namespace GalraLio.Shared.Controllers.Modes
{
	[Implements]
	public class DraggingUiElementStarted : strange.extensions.signal.impl.Signal<UiDraggable>{}

	[Implements]
	public class DraggingUiElementEnded : strange.extensions.signal.impl.Signal<UiDraggable>{}
}
