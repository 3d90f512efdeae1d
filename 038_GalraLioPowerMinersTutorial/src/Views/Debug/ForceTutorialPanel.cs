/*
 * Debug panel that starts the tutorial whose id is the dropdown's selected option text, bypassing
 * its start conditions; unknown ids do nothing.
 */
using JetBrains.Annotations;
using GalraLio.PowerMiners.Tutorial.Logic;
using TMPro;
using UnityEngine;

namespace GalraLio.PowerMiners.Tutorial.Views.Debug
{
    public class ForceTutorialPanel : strange.extensions.mediation.impl.View
    {
        [SerializeField] private TMP_Dropdown dropdown;

        [Inject]
        public ITutor Tutor { get; set; }

        [UsedImplicitly]
        public void ForceTutorial()
        {
            var tutorialId = dropdown.options[dropdown.value];
            Tutor.ForceTutorialStart(tutorialId.text);
        }
    }
}
