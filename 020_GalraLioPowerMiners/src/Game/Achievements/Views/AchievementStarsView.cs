/*
 * Bindable row of stars that mirrors an AchievementStarsData value. The first child Image is a
 * template, and it is cloned until there are as many images as Total. Each image then gets the
 * filled sprite for completed levels or the empty sprite otherwise. Images are never destroyed:
 * ones beyond Total are hidden. AnimateClaim punches the last filled star.
 */
using System.Collections.Generic;
using System.Linq;
using LanvoVel.Shared.Utils;
using UnityEngine;
using UnityEngine.UI;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Achievements.Views
{
    [Binding]
    public class AchievementStarsView : MonoBehaviour
    {
        [SerializeField] 
        private Sprite filledStar;
        
        [SerializeField] 
        private Sprite emptyStar;

        private AchievementStarsData data;
        private Image starTemplate;
        /// <summary>
        /// Holds the template and every clone, in display order. The list only grows.
        /// </summary>
        private List<Image> stars = new List<Image>();

        [Binding]
        public AchievementStarsData Stars
        {
            get => data;
            set
            {
                // The template is looked up on the first assignment and counted as the first star.
                if (starTemplate == null)
                {
                    starTemplate = GetComponentInChildren<Image>();
                    stars.Add(starTemplate);
                }
                
                // Value must not be null, because Total is read right after.
                data = value;

                // With Total 5 and one existing image, 4 clones are added. When there are already
                // more images than Total, the result is negative and nothing is added.
                var toAdd = data.Total - stars.Count;

                for (var i = 0; i < toAdd; i++)
                {
                    stars.Add(Instantiate(starTemplate, transform));
                }

                for (var index = 0; index < stars.Count; index++)
                {
                    var star = stars[index];
                    // With Total 5 and Completed 2, indices 0 and 1 are filled, 2 to 4 are empty,
                    // and any further images are hidden.
                    star.sprite = index < data.Completed ? filledStar : emptyStar;
                    star.gameObject.SetActive(index < data.Total);
                }
            }
        }

        [Binding]
        public void AnimateClaim()
        {
            // Picks the last filled star in list order, which is the highest completed level.
            var lastImage = stars.LastOrDefault(image => image.sprite == filledStar);

            if (lastImage != null)
            {
                lastImage.transform.Punch(1f, 1f, 0.6f);
            }
        }
    }
    
    public class AchievementStarsData
    {
        public int Total { get; set; }
        public int Completed { get; set; }
    }
}
