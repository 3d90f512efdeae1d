/*
 * Drives one Spine SkeletonGraphic miner portrait. Every animation is set on track 0 of the
 * graphic's AnimationState, so each call replaces the one before. Facing is flipped by negating
 * the x scale of the portrait and of its level label, which keeps the number readable. A shadow
 * object can replace the skeleton, and Level is exposed to UnityWeld binding.
 */
using JetBrains.Annotations;
using UnityWeld.Binding;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using AnimationState = Spine.AnimationState;
using Event = Spine.Event;
using Object = UnityEngine.Object;

namespace GalraLio.PowerMiners.Game.Miners.Views
{
    [Binding]
    public class MinerPortrait : MonoBehaviour
    {
        [SerializeField]
        private Color color = Color.blue;
        
        [SerializeField]
        private string id;
        
        [SerializeField]
        [EditorAssigned]
        private GameObject shadow;
        
        [SerializeField]
        [EditorAssigned]
        private Text levelText;

        private AnimationState stateData;
        private SkeletonGraphic graphic;

        public string Id => id;

        public Color Color => color;

        /// <summary>
        /// Fetched lazily, so methods called before Awake still find the SkeletonGraphic.
        /// </summary>
        private SkeletonGraphic Graphic
        {
            get
            {
                if (graphic == null)
                {
                    graphic = GetComponent<SkeletonGraphic>();
                }

                return graphic;
            }
        }
        
        private void Awake()
        {
            var stateDataSkeletonData = Graphic.SkeletonData;
            // Built from the graphic's skeleton data; the play methods below use
            // Graphic.AnimationState instead.
            stateData = new AnimationState(new AnimationStateData(stateDataSkeletonData));
            ReturnToIdle();
        }

        private int level;

        [Binding]
        public int Level
        {
            get => level;
            set
            {
                level = value;
                if (levelText)
                {
                    // Level 0 shows an empty label instead of "0".
                    levelText.text = value == 0 ? "" : value.ToString();
                }
            }
        }

        public string Name { get; set; }

        public Color LevelColor
        {
            get => levelText.color;
            set => levelText.color = value;
        }

        /// <summary>
        /// Hides the skeleton and shows the shadow; SwitchFromShadow undoes both.
        /// </summary>
        public void SwitchToShadow()
        {
            Graphic.enabled = false;
            shadow.SetActive(true);
        }

        public void SwitchFromShadow()
        {
            Graphic.enabled = true;
            shadow.SetActive(false);
        }

        public void UpdateShadow(Color color, bool hideNumber = false)
        {
            shadow.GetComponent<Image>().color = color;
            levelText.gameObject.SetActive(!hideNumber);
        }

        public void Mine()
        {
            TurnRight();
            Graphic.AnimationState.SetAnimation(0, "Mine", true);
        }

        public void Run()
        {
            TurnRight();
            Graphic.AnimationState.SetAnimation(0, "Run", true);
        }

        public void Carry()
        {
            TurnLeft();
            var trackEntry = Graphic.AnimationState.SetAnimation(0, "WalkBag", true);
            // The bag walk plays at double speed.
            trackEntry.TimeScale = 2F;

        }

        public void ReturnToIdle()
        {
            TurnRight();
            var trackEntry = Graphic.AnimationState.SetAnimation(0, "Idle", true);
            // Starts at a random point in the first second of the loop, so portraits idling
            // together are out of step.
            trackEntry.TrackTime = Random.value;
        }

        public void TurnLeft()
        {
            var scale = new Vector3(-1, 1, 1);
            // The magnitude comes from the z scale and only the x sign changes; for example,
            // (2,2,2) becomes (-2,2,2). The label is flipped too, so that it reads correctly under
            // the mirrored parent.
            levelText.transform.localScale = scale * levelText.transform.localScale.z;
            transform.localScale = scale * transform.localScale.z;
        }

        public void TurnRight()
        {
            var scale = new Vector3(1, 1, 1);
            levelText.transform.localScale = scale * levelText.transform.localScale.z;
            transform.localScale = scale * transform.localScale.z;
        }

        public void Greet(bool repeat = false)
        {
            // When repeat is true, Spine raises Complete at the end of each loop, so the first
            // loop already switches to Idle.
            var trackEntry = Graphic.AnimationState.SetAnimation(0, "Hi", repeat);
            trackEntry.Complete += SwitchToIdle;

            void SwitchToIdle(TrackEntry entry)
            {
                Graphic.AnimationState.End -= SwitchToIdle;
                Graphic.AnimationState.SetAnimation(0, "Idle", true);
            }
        }
    }
}
