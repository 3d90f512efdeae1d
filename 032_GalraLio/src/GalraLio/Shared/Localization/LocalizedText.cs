/*
 * On Start, fills its Text with the localized string for the inspector-assigned key, showing the
 * key itself when no entry exists, and swaps the font through L10n.Fonts.
 */
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;
using LanvoVel.Shared.Utils;

namespace GalraLio.Shared.Localization
{
	[RequireComponent(typeof(Text))]
	public class LocalizedText : MonoBehaviour
	{
		[EditorAssigned, SerializeField] string key;
		
		[UsedImplicitly]
		public void Start() {
			Text text = GetComponent<Text>();
			
			string localized = L10n.Localize(key);
			if (localized == null) return;
			
			text.text = localized;

			var localFont = L10n.Fonts.GetLocalizedFont(text.font);
			if (localFont != text.font) {
				text.font = localFont;
			}
		}
	}
}
