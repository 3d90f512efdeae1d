/*
 * Drives three finger cues: a finger looping from one point to another, an arrow pointing at a
 * spot, and a tapping finger. PointAt and TapAt place their cue at a world position and then shift
 * it by an anchored offset. DisableFingers stops the loop and hides all three.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.PowerMiners.Tutorial.Views
{
    public class PointerTargeter : MonoBehaviour
    {
        [EditorAssigned, SerializeField] private GameObject movingFinger;
        [EditorAssigned, SerializeField] private TappingFinger clickingFinger;
        [EditorAssigned, SerializeField] private PointingArrow pointingFinger;
        
        private DG.Tweening.Tween tween;

        public void MoveFingerBetween(Vector3 from, Vector3 to, float duration = 3f)
        {
            movingFinger.gameObject.SetActive(true);
            movingFinger.transform.position = from;
            // Loops forever with restart, jumping back to from each cycle; the tween is kept so
            // DisableFingers can kill it.
            tween = movingFinger.transform.DOMove(to, duration).SetLoops(-1, LoopType.Restart);
        }

        public void DisableFingers()
        {
            tween.Kill();
            movingFinger.gameObject.SetActive(false);
            pointingFinger.Hide();
            clickingFinger.Hide();
        }

        public void PointAt(Vector3 position, Vector2 offset, float? angle = null)
        {
            // Show runs before placement; a null angle restores the arrow's default rotation.
            pointingFinger.Show(angle);
            pointingFinger.transform.position = position;
            pointingFinger.GetComponent<RectTransform>().anchoredPosition += offset;
        }

        public void TapAt(Vector3 position, Vector2 offset)
        {
            clickingFinger.Show();
            clickingFinger.transform.position = position;
            clickingFinger.GetComponent<RectTransform>().anchoredPosition += offset;
        }
    }
}
