/*
 * Virtualized list of draggable items inside a ScrollRect. A fixed pool of item wrappers is laid
 * out along one axis; as the content scrolls, wrappers that leave one end move to the other end
 * and are rebound to the next item. SetOptions takes the items once and calls Init, which sizes
 * the content, places and binds the wrappers, and gives each draggable a predicate that decides
 * between dragging an item and scrolling the list. Every LateUpdate fades wrappers by their
 * distance from this object, recycles them when there are more items than wrappers, and toggles
 * the two ellipsis images.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace GalraLio.Shared.Views.UI {
    [RequireComponent(typeof(ScrollRect))]
    public class PooledScrollRect : MonoBehaviour {
        [CanBeNull] [SerializeField] [EditorAssigned] private ScrollRect scrollRect;
        [CanBeNull] [SerializeField] [EditorAssigned] private RectTransform content;
        [CanBeNull] [SerializeField] [EditorAssigned] private BaseDirection direction;
        [CanBeNull] [SerializeField] [EditorAssigned] private Offset offsetType;
        [CanBeNull] [SerializeField] [EditorAssigned] private int sideOffset;
        [CanBeNull] [SerializeField] [EditorAssigned] private int wrappersCount;

        /// <summary>
        /// The pool is the wrapper found under this object in Awake plus wrappersCount - 1 clones
        /// of it, so it holds at least one wrapper even when wrappersCount is 0 or 1.
        /// </summary>
        [CanBeNull] private List<DraggableItemWrapper> draggableItemWrappers = new List<DraggableItemWrapper>();
        [CanBeNull] public List<TypedDraggableOptions> AllItems;
        
        /// <summary>
        /// Number of items; set from AllItems in Init and compared against 3 to decide whether
        /// scrolling is enabled.
        /// </summary>
        private int realCount = 5;
        private Vector2 contentDefaultPosition;
        private float height;
        public OffsetStrategy offsetStrategy;
        private RectTransform contentRectTransform;

        public float DraggableHeight = 120;
        public float Spacing = 40;
        public float Radius;
        public int MinAlphaValueY = 300;
        public int MaxAlphaValueY = 280;
        public int DraggablesMaxAngle = 20;
        public int DraggablesMinAngle = -60;

        public Image UpEllipsis;
        public Image DownEllipsis;

        /// <summary>
        /// Unit vector for the list axis: up for vertical, left for horizontal. Item positions and
        /// GetPositionRelativeToMe are measured along it.
        /// </summary>
        private Vector2 BaseDirectionVector => direction == BaseDirection.Horizontal ? Vector2.left : Vector2.up;
        public event Action ScrollChanged;

        public bool EnableScroll {
            get => scrollRect.enabled;
            set {
                // Turning scrolling on only takes effect with more than 3 items; with 3 or fewer
                // the ScrollRect stays off.
                if (value) {
                    scrollRect.enabled = realCount > 3;
                } else {
                    scrollRect.enabled = false;
                }
            }
        }

        void Awake() {
            scrollRect = GetComponent<ScrollRect>();
            scrollRect.onValueChanged.AddListener(ScrollIsMoving);

            // Expects the ScrollRect hierarchy with a Viewport child holding a Content child.
            content = (RectTransform) transform.Find("Viewport").Find("Content");
            contentDefaultPosition = content.anchoredPosition;

            // The wrapper already placed under this object is the template; its clones are created
            // as its siblings.
            var oldScrollWrapper = GetComponentInChildren<DraggableItemWrapper>();
            
            draggableItemWrappers.Add(oldScrollWrapper);
            
            for (var i = 0; i < wrappersCount - 1; i++) {
                draggableItemWrappers.Add(Instantiate(oldScrollWrapper, oldScrollWrapper.transform.parent));
            }
        }

        private void ScrollIsMoving(Vector2 arg0) {
            ScrollChanged?.Invoke();
        }

        /// <summary>
        /// Chooses how items are bent off the axis: no offset, or a circular offset of Radius
        /// pixels. OnDrawGizmos reruns it so the editor preview follows the inspector values.
        /// </summary>
        private void SetStrategy() {
            if (offsetType == Offset.None) {
                offsetStrategy = new NoOffsetStrategy();
            } else {
                offsetStrategy = new CircularOffsetStrategy {
                    RadiusPx = Radius,
                };
            }
        }

        private void Init() {
            SetStrategy();
            realCount = AllItems.Count;

            // Content length covers every item slot plus spacing and side padding at both ends.
            // For example, 5 items with the default 120 height, 40 spacing and no side offset give
            // 5 * 160 + 80 + 0 = 880.
            height = realCount * (DraggableHeight + Spacing) + Spacing * 2 + sideOffset * 2;

            contentRectTransform = content.GetComponent<RectTransform>();
            contentRectTransform.SetSizeWithCurrentAnchors(
                direction == BaseDirection.Horizontal ? RectTransform.Axis.Horizontal : RectTransform.Axis.Vertical,
                height);
            // Resets the scroll position along y to 0 while keeping x.
            contentRectTransform.anchoredPosition = new Vector2(contentRectTransform.anchoredPosition.x, 0);

            var i = 0;
            foreach (var draggableItemWrapper in draggableItemWrappers) {
                // Wrappers beyond the item count are deactivated; only active ones get an index,
                // position and options.
                draggableItemWrapper.gameObject.SetActive(realCount > i);
                if (realCount > i) {
                    draggableItemWrapper.RealNumber = i;
                    draggableItemWrapper.OffsetStrategy = offsetStrategy;
                    // Wrapper i sits at -(height + 3 * spacing) / 2 - i * (height + spacing) -
                    // sideOffset along the axis. With the defaults and a vertical list that is y =
                    // -120, -280, -440 and so on.
                    draggableItemWrapper.GetComponent<RectTransform>().anchoredPosition =
                        BaseDirectionVector * ((-(DraggableHeight + Spacing * 3) / 2) - i * (DraggableHeight + Spacing) -
                                               sideOffset);
                    draggableItemWrapper.SetOptions(AllItems[i]);
                    // Each item's draggable asks this scroll whether a gesture should drag the
                    // item or be left to scrolling.
                    draggableItemWrapper.GetComponentInChildren<TypedDraggable>().ShouldStartDragPredicate =
                        ShouldStartDragPredicate;
                    i++;
                }
            }

            scrollRect.enabled = realCount > 3;

            // With scrolling off the whole list fits, so neither ellipsis is shown.
            if (!EnableScroll) {
                UpEllipsis.enabled = false;
                DownEllipsis.enabled = false;
            }
        }

        /// <summary>
        /// Moves the content so the item at index sits at the start. The target along the axis is
        /// -index, replaced by -index + offset when that falls within (-realCount, 0]; the
        /// perpendicular part of the content position is kept. Example: a vertical list, index 2,
        /// offset 0 moves content 2 * 160 = 320 along up.
        /// </summary>
        [Obsolete("Doesn't work correctly for all cases")]
        public void LookAtOption(float index, int offset = 0) {
            var singleHeight = DraggableHeight + Spacing;
            var targetPosition = 0 - index;

            var inverseOption = targetPosition + offset;
            if (inverseOption > -realCount && inverseOption <= 0) {
                targetPosition = inverseOption;
            }

            var perpendicularDirection = new Vector2(BaseDirectionVector.y, -BaseDirectionVector.x);

            var tempX = (Vector2) Vector3.Project(contentRectTransform.anchoredPosition, perpendicularDirection);

            contentRectTransform.anchoredPosition = -BaseDirectionVector * (targetPosition * singleHeight) + tempX;
        }

        /// <summary>
        /// Invoked when item trying to move out of the object element by this scroll.
        /// </summary>
        private bool ShouldStartDragPredicate(UiDraggable draggable, Vector3 totalDeltaLocal) {
            // With scrolling off, any gesture drags the item.
            if (!EnableScroll) return true;

            var direct = direction == BaseDirection.Vertical ? Vector3.right : Vector3.up;
            // Angle between the drag and the axis across the list, signed by the drag's y. For a
            // vertical list a drag to the right is 0, straight up is 90, straight down is -90 and
            // to the left is 180.
            var angle = Vector3.Angle(totalDeltaLocal.normalized, direct) * Mathf.Sign(totalDeltaLocal.y);

            // Outside [DraggablesMinAngle, DraggablesMaxAngle] the gesture is left to scrolling.
            // With the defaults, a vertical list starts an item drag only for motion pointing
            // right, between 60° downward and 20° upward; left, up and down go to the scroll.
            if (angle > DraggablesMaxAngle || angle < DraggablesMinAngle) {
                return false;
            }

            return true;
        }

        [UsedImplicitly]
        public void LateUpdate() {
            // Nothing to lay out without items.
            if (realCount == 0) {
                return;
            }

            foreach (var draggableItemWrapper in draggableItemWrappers) {
                // Fade by distance d from this object along the axis: alpha = 1 - clamp01((min(d,
                // MinAlphaValueY) - MaxAlphaValueY) / (MinAlphaValueY - MaxAlphaValueY)). With 300
                // and 280, d ≤ 280 is opaque, d = 290 gives 0.5 and d ≥ 300 is invisible. Each
                // wrapper needs a CanvasGroup.
                var positionRelativeToMeMinus = Mathf.Min(
                    Mathf.Abs(GetPositionRelativeToMe(draggableItemWrapper.transform)),
                    MinAlphaValueY
                );

                positionRelativeToMeMinus -= MaxAlphaValueY;
                positionRelativeToMeMinus /= (MinAlphaValueY - MaxAlphaValueY);
                positionRelativeToMeMinus = Mathf.Clamp01(positionRelativeToMeMinus);

                positionRelativeToMeMinus = 1 - positionRelativeToMeMinus;

                draggableItemWrapper.GetComponent<CanvasGroup>().alpha = positionRelativeToMeMinus;
            }

            // Recycling is only needed when there are more items than wrappers.
            if (realCount > draggableItemWrappers.Count) {
                // Band outside which a wrapper is recycled: the pool's length plus spacing, at
                // least twice MinAlphaValueY. For example, 5 wrappers give max(5 * 160 + 40, 600)
                // = 840, so half the band is 420.
                var fieldHeight = Mathf.Max(
                    draggableItemWrappers.Count * (DraggableHeight + Spacing) + Spacing,
                    MinAlphaValueY * 2
                );

                // While the first child is more than half the band ahead, it jumps back by the
                // pool length (5 * 160 = 800 in the example), takes the item Count indices further
                // on and becomes the last child. Sibling order thus follows item order.
                while (GetPositionRelativeToMe(content.GetChild(0)) > fieldHeight / 2) {
                    var first = content.GetChild(0).GetComponent<DraggableItemWrapper>();
                    // Stops at the end of the items so no index passes realCount - 1.
                    if (first.RealNumber + draggableItemWrappers.Count >= realCount) {
                        break;
                    }

                    first.RealNumber += draggableItemWrappers.Count;

                    first.GetComponent<RectTransform>().anchoredPosition +=
                        -BaseDirectionVector * draggableItemWrappers.Count * (DraggableHeight + Spacing);

                    first.SetOptions(AllItems[first.RealNumber]);
                    content.GetChild(0).SetAsLastSibling();
                }

                // Mirror case: while the last child is more than half the band behind, it jumps
                // forward by the pool length, takes the item Count indices earlier and becomes the
                // first child.
                while (GetPositionRelativeToMe(content.GetChild(content.childCount - 1)) < -fieldHeight / 2) {
                    var last = content.GetChild(content.childCount - 1).GetComponent<DraggableItemWrapper>();
                    // Stops before an index would go below 0.
                    if (last.RealNumber - draggableItemWrappers.Count < 0) {
                        break;
                    }

                    last.RealNumber -= draggableItemWrappers.Count;

                    last.GetComponent<RectTransform>().anchoredPosition +=
                        BaseDirectionVector * draggableItemWrappers.Count * (DraggableHeight + Spacing);


                    last.SetOptions(AllItems[last.RealNumber]);
                    content.GetChild(content.childCount - 1).SetAsFirstSibling();
                }
            }

            var firstWrapper = content.GetChild(0).GetComponent<DraggableItemWrapper>();

            // The up ellipsis shows while earlier items are outside the pool or the first wrapper
            // sits beyond MinAlphaValueY ahead.
            if (firstWrapper.RealNumber > 0 || GetPositionRelativeToMe(firstWrapper.transform) > MinAlphaValueY) {
                UpEllipsis.enabled = true;
            } else {
                UpEllipsis.enabled = false;
            }
            
            // Clamped to realCount - 1 so that, with fewer items than children, the index stays
            // within the items.
            var lastIndex = Mathf.Min(content.childCount - 1, realCount - 1);

            var lastWrapper = content.GetChild(lastIndex).GetComponent<DraggableItemWrapper>();

            // The down ellipsis shows while later items remain or the last wrapper lies beyond
            // MinAlphaValueY behind.
            if (lastWrapper.RealNumber < realCount - 1 ||
                GetPositionRelativeToMe(lastWrapper.transform) < -MinAlphaValueY) {
                DownEllipsis.enabled = true;
            } else {
                DownEllipsis.enabled = false;
            }
        }

        private float GetPositionRelativeToMe(Transform tr) {
            // Signed distance of tr's origin from this object's origin along the list axis, in
            // this object's local space. Positive values point toward BaseDirectionVector (up or
            // left).
            var normalPosition = Vector3.Project(transform.InverseTransformPoint(tr.TransformPoint(Vector3.zero)),
                BaseDirectionVector);
            return normalPosition.magnitude *
                   Mathf.Sign(Vector2.Dot(normalPosition, BaseDirectionVector));
        }

        public void SetOptions(IEnumerable<TypedDraggableOptions> options) {
            // Items can be set only once; later calls log an error and change nothing.
            if (AllItems != null) {
                Debug.LogError("Pooled Scroll rect don't support reinint init in runtime - please, create another one");
                return;
            }
            
            // Copied to a list so items can be indexed by a wrapper's RealNumber.
            AllItems = options.ToList();
            Init();
        }

        [UsedImplicitly]
        void OnDrawGizmos() {
            SetStrategy();
            Gizmos.color = Color.red;

            // Editor preview: a red polyline in 5-unit steps from -MinAlphaValueY to
            // MinAlphaValueY along the axis, bent by the same offset strategy the wrappers
            // receive.
            for (var i = -MinAlphaValueY; i < MinAlphaValueY; i += 5) {
                var start = transform.position + transform.TransformVector(BaseDirectionVector * i) +
                            transform.TransformVector(offsetStrategy.GetOffsetAt(i));
                var end = transform.position + transform.TransformVector(BaseDirectionVector * (i + 5)) +
                          transform.TransformVector(offsetStrategy.GetOffsetAt(i + 5));

                Gizmos.DrawLine(start, end);
            }
        }

        public void RefreshVisible() {
            foreach (var draggableItemWrapper in draggableItemWrappers) {
                // Rebinds each wrapper to the item at its current index. Needs SetOptions to have
                // run, since AllItems is read by index.
                draggableItemWrapper.SetOptions(AllItems[draggableItemWrapper.RealNumber]);
            }
        }
    }
}
