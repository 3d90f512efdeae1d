// Plain stand-in for Spine's Unity UI component SkeletonGraphic (namespace Spine.Unity): it owns an
// AnimationState that it advances every frame; nothing is drawn.
using Spine;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        // Each graphic owns its state; a copy made by Instantiate builds its own.
        [System.NonSerialized] private SkeletonData skeletonData;
        [System.NonSerialized] private Spine.AnimationState state;

        public SkeletonData SkeletonData
        {
            get
            {
                if (skeletonData == null)
                    skeletonData = new SkeletonData { Name = name };
                return skeletonData;
            }
        }

        public Spine.AnimationState AnimationState
        {
            get
            {
                if (state == null)
                    state = new Spine.AnimationState(new AnimationStateData(SkeletonData));
                return state;
            }
        }

        public bool freeze { get; set; }

        public float timeScale { get; set; } = 1f;

        protected virtual void Update()
        {
            if (freeze || state == null) return;
            state.Update(Time.deltaTime * timeScale);
        }
    }
}
