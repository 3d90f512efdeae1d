using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GalraLio.MyGym.View.Actions
{
    /// <summary>
    /// A group of toggles of which one is on; IndexChanged is raised when another one is turned on,
    /// by the player or by setting CurrentIndex.
    /// </summary>
    public class ToggleGroupWithEvents : MonoBehaviour
    {
        [SerializeField] private List<Toggle> toggles = new List<Toggle>();

        public UnityEvent IndexChanged = new UnityEvent();

        private int currentIndex;

        public int CurrentIndex
        {
            get => currentIndex;
            set
            {
                if (currentIndex == value)
                    return;
                currentIndex = value;
                for (var i = 0; i < toggles.Count; i++)
                    toggles[i].isOn = i == currentIndex;
                IndexChanged.Invoke();
            }
        }

        private void Awake()
        {
            for (var i = 0; i < toggles.Count; i++)
            {
                var index = i;
                toggles[i].onValueChanged.AddListener(isOn =>
                {
                    if (isOn)
                        CurrentIndex = index;
                });
            }
        }
    }
}
