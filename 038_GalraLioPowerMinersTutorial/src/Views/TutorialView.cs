/*
 * Gives tutorial code one access point to four editor-assigned view helpers: rectangular focus,
 * finger pointers, circular focus and hint bubble. It holds no state beyond these references.
 */
using JetBrains.Annotations;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using UnityEngine;

namespace GalraLio.PowerMiners.Tutorial.Views
{
    public class TutorialView : InjectableView<TutorialView>
    {
        [SerializeField, EditorAssigned]
        private FocusTargeter focusTargeter;
        [SerializeField, EditorAssigned]
        private PointerTargeter pointerTargeter;
        [SerializeField, EditorAssigned]
        private CircularFocusTargeter circularFocus;
        
        [SerializeField, EditorAssigned]
        private HintTargeter hintTargeter;

        public FocusTargeter FocusTargeter => focusTargeter;
        public PointerTargeter PointerTargeter => pointerTargeter;
        public CircularFocusTargeter CircularFocus => circularFocus;
        public HintTargeter HintTargeter => hintTargeter;
    }
}
