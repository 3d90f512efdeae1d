/*
 * Picks the font for the current language: Belarusian, Bulgarian, Russian or Ukrainian get the
 * Cyrillic substitute configured for the given font, other languages get the font unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace GalraLio.Shared.Localization
{
	public class LocalizedFontsView : MonoBehaviour
	{
		[EditorAssigned, SerializeField] List<FontSubstitution> fonts;

		public Font GetLocalizedFont(Font font)
		{
			// First throws when no substitution lists the font, even for non-Cyrillic languages.
			var fontSubstitution = fonts.First(substitution => substitution.Font == font);
			if (IsCyrillic())
				return fontSubstitution.CyrillicFont;
			return font;
		}

		public bool IsCyrillic()
		{
			switch (L10n.Current)
			{
				case SystemLanguage.Belarusian:
				case SystemLanguage.Bulgarian:
				case SystemLanguage.Russian:
				case SystemLanguage.Ukrainian:
					return true;
			}

			return false;
		}
	}
}
