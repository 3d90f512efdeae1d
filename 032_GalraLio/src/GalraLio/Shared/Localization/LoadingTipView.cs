/*
 * Clears its Text, then as a coroutine checks L10n.IsReady every quarter second and, once ready,
 * shows the localized text of a random key starting with loadingTip.
 */
using System.Collections;
using JetBrains.Annotations;
using LanvoVel.Shared.Utils;
using LanvoVel.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.Shared.Localization
{
	[RequireComponent(typeof(Text))]
	public class LoadingTipView : MonoBehaviour
	{
		IEnumerator Start()
		{
			Text text = GetComponent<Text>();
			text.text = "";
			while (!L10n.IsReady)
			{
				yield return new WaitForSeconds(.25f);
			}
			text.text = L10n.Localize(L10n.GetAllWithPrefix("loadingTip").RandomElement());
		}
	}
}
