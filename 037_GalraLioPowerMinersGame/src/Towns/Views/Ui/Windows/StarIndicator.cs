/*
 * Draws one star slot as active or inactive by comparing its stage number against the building's
 * level.
 */
using JetBrains.Annotations;
using GalraLio.PowerMiners.Game.Towns.Logic;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows
{
    public class StarIndicator : MonoBehaviour
    {
        [NotNull, SerializeField, EditorAssigned] private Image icon;
        [NotNull, SerializeField, EditorAssigned] private Sprite activeStar;
        [NotNull, SerializeField, EditorAssigned] private Sprite inactiveStar;
        [NotNull, SerializeField, EditorAssigned] private Color greyColor;

        public void Init(int stage, Building building)
        {
            // A stage is earned once the level reaches it. At level 2, stages 1 and 2 show the
            // white active star and stage 3 shows the grey inactive one.
            if (stage <= building.Level)
            {
                icon.sprite = activeStar;
                icon.color = Color.white;
                return;
            }

            icon.sprite = inactiveStar;
            icon.color = greyColor;
        }

    }
}
