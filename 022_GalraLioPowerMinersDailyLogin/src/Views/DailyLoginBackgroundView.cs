/*
 * Shows the background that matches a bound id by activating the first listed object with that id,
 * or activates the default object when no entry matches.
 */
using System.Collections.Generic;
using System.Linq;
using GalraLio.InspectorHelpers;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.DailyLogin.Views
{
    [Binding]
    public sealed class DailyLoginBackgroundView : MonoBehaviour
    {
        [SerializeField]
        private GameObject DefaultBackgrount;
        [ReorderableList]
        public List<TypedGameObject> Backgrounds;

        [Binding]
        public string BackgroundId
        {
            // The getter always returns an empty string; the binding only pushes values in through
            // the setter.
            get => string.Empty;
            set
            {
                SetBackground(value);
            }
        }

        private void SetBackground(string id)
        {
            // When ids repeat, the first match wins.
            var background = Backgrounds.FirstOrDefault(go => go.Id == id);

            if(background == null)
            {
                DefaultBackgrount.SetActive(true);
                return;
            }
            background.Background.SetActive(true);
        }

        [System.Serializable]
        public class TypedGameObject
        {
            public string Id;
            public GameObject Background;
        }
    }
}
