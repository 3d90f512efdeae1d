// Plain stand-in for EasyTouch's Gesture: the data of one touch event.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public EasyTouch.EvtType type;
        public int fingerIndex;
        public int touchCount;
        public Vector2 startPosition;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaPinch;
        public float twistAngle;
        public EasyTouch.SwipeDirection swipe;
        public GameObject pickedUIElement;
        public bool isOverGui;
    }
}
