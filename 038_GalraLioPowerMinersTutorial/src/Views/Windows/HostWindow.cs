/*
 * Shows a host character with a text, choosing one of four host objects by side and by gold flag.
 * Prepare writes the text into every text field and optionally makes the background transparent.
 * ChooseHost then activates only the chosen host and slides it in from the side it appears on.
 */
using System.Collections.Generic;
using DG.Tweening;
using JetBrains.Annotations;
using TMPro;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.PowerMiners.Tutorial.Views.Windows
{
    [WindowMeta("HostWindow")]
    public class HostWindow : Window<HostWindowOptions>
    {
        [SerializeField, EditorAssigned] private Image back;
        [SerializeField, EditorAssigned] private List<TMP_Text> texts;
        [SerializeField] private GameObject rightHost;
        [SerializeField] private GameObject leftHost;
        [SerializeField] private GameObject goldRightHost;
        [SerializeField] private GameObject goldLeftHost;
        
        protected override HostWindowOptions DefaultOptions => new HostWindowOptions();

        protected override void Prepare()
        {
            foreach (var text in texts)
            {
                text.text = Options.Text;
            }

            if (!Options.ShowBackground)
            {
                // Black with zero alpha hides the background; when ShowBackground is true the
                // prefab color is left as is.
                back.color = new Color(0, 0, 0, 0);
            }

            if (Options.ShowFromRight)
            {
                ChooseHost(Options.GoldHost ? goldRightHost : rightHost);
            }
            else
            {
                ChooseHost(Options.GoldHost ? goldLeftHost : leftHost);
            }
        }

        private void ChooseHost(GameObject host)
        {
            // Comparing each object with the chosen one leaves exactly one of the four active.
            rightHost.SetActive(rightHost == host);
            leftHost.SetActive(leftHost == host);
            goldRightHost.SetActive(goldRightHost == host);
            goldLeftHost.SetActive(goldLeftHost == host);

            if (Options.ShowFromRight)
            {
                // From(true) starts the move 250 units away from the current spot: a host at local
                // x 0 starts at 250 and slides to 0 in half a second, and the left side mirrors
                // this with -250.
                host.transform.DOLocalMoveX(250, 0.5f).From(true);
            }
            else
            {
                host.transform.DOLocalMoveX(-250, 0.5f).From(true);
            }
        }
    }
}
